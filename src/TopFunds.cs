/*
 * Builds EXECUTE statements for dashboard stored procedures that return ranked fund rows,
 * benchmark rows and recommended lists, and runs them through the DataLib given to the
 * constructor. ProcessReportDataEx picks a query method by name, wraps its tables in a new DataSet
 * and releases the DataLib in its finally block. The two sub-category methods also dispose and
 * null the DataLib themselves, so an instance serves only one such call. The class-wise and
 * benchmark methods leave it open, which lets the class-wise case run a second benchmark query. A
 * separate lookup supplies the direct/regular condition that several calls pass as one quoted
 * argument.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Report;
using Bralerio.Shared.VMGold;   
using Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF;

namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF
{
    /// <summary>
    /// Provides dashboard data for top performing funds.
    /// </summary>
    public class TopFunds : IProcessReportDataEx, IProcessReportData
    {
        /// <summary>
        /// Shared data access object used by every query method. It is set once in the constructor
        /// and becomes null after a sub-category query or after ProcessReportDataEx finishes, so no
        /// further query can run on this instance after that.
        /// </summary>
        DataLib dataLibrary = null;

        public TopFunds(DataLib datalib)
        {
            dataLibrary = datalib;
        }

        /// <summary>
        /// Runs the class-wise procedure with six arguments in this order: sub-category id, top N,
        /// return type, period, fund option and the direct/regular condition, the last four as
        /// quoted text. It does not dispose the DataLib, so ProcessReportDataEx can follow it with
        /// GetBenchmarkData on the same object.
        /// </summary>
        public DataTable GetTopFundsClassWise(ProcessParameters processParameters)
        {
            DataTable tbl = null;
            string condIsDirect = string.Empty;

            try
            {
                //IsDirectORRegular condition
                condIsDirect = GetIsDirectFundCondition( processParameters );                
                
                String str = null;
                // Sub-category id goes through Convert.ToInt32, which turns a null Value into 0
                // and throws FormatException for non-numeric text; for example the value "12" is
                // written as 12. The lookup above has already run by this point, so a bad id still
                // costs one database call.
                str = "EXECUTE " + DBSettings.SysDBName + "." + DBSettings.DBObjectOwner + ".spDashBoardFundPerformanceDetailClassWise " +                                                                                                    
                                Convert.ToInt32(processParameters.Item("Sub-Category ID").Value).ToString() + "," + SqlValue.Number(processParameters.Item("Top N Funds").Value) +
                                 ",'" + SqlValue.Text(processParameters.Item("Return Type").Value) +  "','" + SqlValue.Text(processParameters.Item("Period").Value) + "','" + SqlValue.Text(processParameters.Item("Fund Option").Value) +                                                 
                                "','" + condIsDirect + "'";             

                // The table is named TopFundsClassWise, and that is the name under which the
                // DataSet later holds it.
                tbl = dataLibrary.GetDataTable(str, "TopFundsClassWise");
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return tbl;
        }

        /// <summary>
        /// Runs the benchmark procedure with return type and period, both placed between single
        /// quotes, and leaves the DataLib open.
        /// </summary>
        public DataTable GetBenchmarkData(ProcessParameters processParameters)
        {
            DataTable tbl = null;
            try
            {
                String str = null;
                // Unlike the other queries in this class, the procedure is qualified with the
                // DataLib's DBInUse database rather than SysDBName or AppDBName.
                str = "EXECUTE " + dataLibrary.DBInUse + "." + DBSettings.DBObjectOwner + ".spBenchmarkDataGet '" + SqlValue.Text(processParameters.Item("Return Type").Value) + "','" + SqlValue.Text(processParameters.Item("Period").Value) + "'";

                tbl = dataLibrary.GetDataTable(str, "BenchmarkData");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return tbl;
        }

        /// <summary>
        /// Chooses one of four procedure calls from two optional boolean flags: the SIP flag is
        /// checked first, then the recommended flag, then whether AMCID and FundManager are both
        /// given. The finally block disposes and nulls the DataLib whether or not the query
        /// succeeds, so this must be the last use of the instance.
        /// </summary>
        public DataTable GetTopFundsSubCateWise(ProcessParameters processParameters)
        {
            DataTable tbl = null;

            bool isCallFromRecomFund = false;
            string isDirectFundCondition= string.Empty;
          
            bool isFrmRecomFundForSIP = false;            

            string sortBy = string.Empty;
            string source = string.Empty;
            int sortOrder = 0;
            int isSIP = 0;
            
            try
            {
                // The direct/regular lookup runs first, on the same DataLib, in every branch; if
                // it throws, no fund query is attempted and the finally block still disposes the
                // DataLib.
                isDirectFundCondition = GetIsDirectFundCondition(processParameters);

                try
                {
                    // A missing or unconvertible flag is swallowed and leaves the default false,
                    // so callers may omit these parameters. For example the string "1" throws
                    // FormatException and is read as false, while the integer 1 converts to true.
                    isFrmRecomFundForSIP = Convert.ToBoolean(processParameters.Item("IsCallFromRecomFundForSIP").Value);
                }
                catch { }
                try
                {
                    isCallFromRecomFund = Convert.ToBoolean(processParameters.Item("IsCallFromRecomFund").Value);
                }
                catch { }

                String str = null;
                // The SIP flag takes priority: when it is true the recommended flag is read but
                // has no effect.
                if( !isFrmRecomFundForSIP )
                {
                    if (!isCallFromRecomFund)
                    {
                        // Both parameters must be present for the AMC and fund-manager form, which
                        // sends seven arguments: top N, return type, period, fund option, AMCID,
                        // quoted fund manager and the quoted condition.
                        if (processParameters.Item("AMCID") != null && processParameters.Item("FundManager") != null)
                        {
                            str = "EXECUTE " + DBSettings.SysDBName + "." + DBSettings.DBObjectOwner + ".spDashBoardFundPerformanceDetailSubCateWise " +
                                SqlValue.Number(processParameters.Item("Top N Funds").Value) +
                                ",'" + SqlValue.Text(processParameters.Item("Return Type").Value) +
                                "','" + SqlValue.Text(processParameters.Item("Period").Value) +
                                "','" + SqlValue.Text(processParameters.Item("Fund Option").Value) +
                                "'," + SqlValue.Number(processParameters.Item("AMCID").Value) +
                                ",'" + SqlValue.Text(processParameters.Item("FundManager").Value) +
                                  "','" + isDirectFundCondition + "'";
                        }
                        else
                        {
                            // Keeps the same argument positions as the form above, with NULL for
                            // AMC and empty text for fund manager, and adds FundCategory after the
                            // condition, so the procedure receives eight arguments instead of
                            // seven.
                            str = "EXECUTE " + DBSettings.SysDBName + "." + DBSettings.DBObjectOwner + ".spDashBoardFundPerformanceDetailSubCateWise " +
                                SqlValue.Number(processParameters.Item("Top N Funds").Value) +
                                ",'" + SqlValue.Text(processParameters.Item("Return Type").Value) + 
                                "','" + SqlValue.Text(processParameters.Item("Period").Value) +
                                "','" + SqlValue.Text(processParameters.Item("Fund Option").Value) +
                                "',NULL,''" + ",'" +
                                isDirectFundCondition + "'," +
                                SqlValue.Number(processParameters.Item("FundCategory").Value) ;                            
                        }
                    }

                    #region else part for Fund Performance WEEK ,MONTH etc - from Dash Board Performance
                    else
                    {
                        try
                        {
                            string parameterName = string.Empty;

                            // Scans the parameter names so only supplied options are read. All
                            // four share one try block, so a conversion failure ends the scan and
                            // leaves any option not yet read at its default, empty text or 0.
                            for (int counter = 0; counter < processParameters.Count; counter++)
                            {
                                parameterName = processParameters.Item(counter).Name;

                                switch (parameterName)
                                {
                                    case "SortBy":
                                        sortBy = System.Convert.ToString(processParameters.Item("SortBy").Value);
                                        break;
                                    case "SortOrder":
                                        sortOrder = Convert.ToInt32(processParameters.Item("SortOrder").Value);
                                        break;
                                    case "EcrBSE":
                                       source  = System.Convert.ToString(processParameters.Item("EcrBSE").Value);
                                        break;
                                        case "IsSIP":
                                        isSIP = Convert.ToInt32(processParameters.Item("IsSIP").Value);
                                        break;
                                }
                            }
                        }
                        catch
                        {
                            //remains silent - as nothing to do
                        }                        



                        // The EcrBSE parameter's value, not its presence, selects the form. Only
                        // the exact value EcrBSE switches to the application database, an empty
                        // direct/regular condition and a trailing IsSIP argument. Any other value,
                        // including none, uses the system database and passes the looked-up
                        // condition.
                        if (source != "EcrBSE")
                        {
                            str = "EXECUTE " + DBSettings.SysDBName + "." + DBSettings.DBObjectOwner + ".spDashBoardFundPerformanceDetailSubCateWiseNew " + SqlValue.Number(processParameters.Item("Top N Funds").Value) +
                                 ",'" + SqlValue.Text(processParameters.Item("Return Type").Value) + "','" + SqlValue.Text(processParameters.Item("Period").Value) + "','" + SqlValue.Text(processParameters.Item("Fund Option").Value) +
                                 "','" + isDirectFundCondition + "'," + SqlValue.Number(processParameters.Item("FundSubCategory").Value) + ",'" + SqlValue.Text(sortBy) + "','" + SqlValue.Text(source) + "'," + sortOrder;
                        }
                        else
                        {
                            // Discards the looked-up condition for this form, although the lookup
                            // has still run at the start of the method.
                            isDirectFundCondition = "";
                            str = "EXECUTE " + DBSettings.AppDBName(dataLibrary.DBInUse) + "." + DBSettings.DBObjectOwner + ".spDashBoardFundPerformanceDetailSubCateWiseNew " + SqlValue.Number(processParameters.Item("Top N Funds").Value) +
                                 ",'" + SqlValue.Text(processParameters.Item("Return Type").Value) + "','" + SqlValue.Text(processParameters.Item("Period").Value) + "','" + SqlValue.Text(processParameters.Item("Fund Option").Value) +
                                 "','" + isDirectFundCondition + "'," + SqlValue.Number(processParameters.Item("FundSubCategory").Value) + ",'" + SqlValue.Text(sortBy) + "','" + SqlValue.Text(source) + "'," + sortOrder + "," + isSIP ;                                                        

                        }
                    }
                    #endregion
                }
                else
                {
                    // The SIP form reads only SortBy, defaulting to empty text if it is absent or
                    // unreadable, and calls a separate SIP procedure with seven arguments: top N,
                    // return type, period, fund option, condition, sub-category and SortBy.
                    try
                    {
                        sortBy = System.Convert.ToString(processParameters.Item("SortBy").Value);
                    }
                    catch { }


                    //SIP Calculator
                    str = "EXECUTE " + DBSettings.SysDBName + "." + DBSettings.DBObjectOwner + ".spDashBoardSIPPerformanceDetailSubCateWiseNew " + SqlValue.Number(processParameters.Item("Top N Funds").Value) +
                                 ",'" + SqlValue.Text(processParameters.Item("Return Type").Value) + "','" + SqlValue.Text(processParameters.Item("Period").Value) + "','" + SqlValue.Text(processParameters.Item("Fund Option").Value) +
                                 "','" + isDirectFundCondition + "'," + SqlValue.Number(processParameters.Item("FundSubCategory").Value) + ",'" + SqlValue.Text(sortBy) + "'";
                 
                }

                
                // Every branch stores its result under the name TopFundsClassWise, so DataSet
                // consumers see that name for sub-category results too.
                tbl = dataLibrary.GetDataTable(str, "TopFundsClassWise");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs even when the query throws, so after this method the field is null;
                // ProcessReportDataEx checks for null before disposing again.
                dataLibrary.Dispose();
                dataLibrary = null;
            }
            return tbl;
        }


        /// <summary>
        /// Get condition for DirectFund
        /// </summary>
        private string GetIsDirectFundCondition( ProcessParameters processParameters )
        {
            string condIsDirect = string.Empty;
            string queryCondIsDirect = string.Empty;
            DataTable dtIsDirect = null;

            try
            {
                // The AppDBName and UserID parameters are arguments to the lookup procedure here,
                // not the database that qualifies it, which is always SysDBName.
                queryCondIsDirect = "EXECUTE " + DBSettings.SysDBName + "." + DBSettings.DBObjectOwner + ".spShowDirectFund '"
                                               + SqlValue.Text(processParameters.Item("AppDBName").Value) + "'," + SqlValue.Number(processParameters.Item("UserID").Value);

                dtIsDirect = dataLibrary.GetDataTable( queryCondIsDirect );
                // Only the first column of the first row is used, trimmed. An empty result throws
                // an index error that propagates to the caller, and a DBNull cell gives empty
                // text. Callers place this value between single quotes, so it reaches the fund
                // procedures as one text argument.
                condIsDirect = Convert.ToString( dtIsDirect.Rows[0][0] ).Trim();

                return condIsDirect;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Uses the same flag order as GetTopFundsSubCateWise, but every form calls one
        /// _Recommended procedure in the application database and no direct/regular lookup is made.
        /// Like that method, it disposes and nulls the DataLib in its finally block.
        /// </summary>
        public DataTable GetTopFundsSubCateWise_Recommended(ProcessParameters processParameters)
        {
            DataTable tbl = null;

            bool isCallFromRecomFund = false;
            bool isSIP = false;
            string sortBy = string.Empty;
            bool isFrmRecomFundForSIP = false;
            string source = string.Empty;
                        
            try
            {
                try
                {
                    // Each optional read is wrapped separately, so one unreadable parameter does
                    // not stop the others from being read; failures leave false or empty text.
                    isFrmRecomFundForSIP = Convert.ToBoolean( processParameters.Item( "IsCallFromRecomFundForSIP" ).Value );
                }
                catch { }
                try
                {
                    isCallFromRecomFund = Convert.ToBoolean(processParameters.Item("IsCallFromRecomFund").Value);
                }
                catch { }
                try
                {
                    // Source comes from a parameter named Source here, whereas the non-recommended
                    // method reads it from EcrBSE.
                    source = Convert.ToString(processParameters.Item("Source").Value);
                }
                catch { }

                String str = null;
                if( !isFrmRecomFundForSIP )
                {
                    if (!isCallFromRecomFund)
                    {
                        // This form sends six arguments: top N, return type, period, fund option,
                        // AMCID and quoted fund manager. The else form passes NULL and empty text
                        // in those last two places and adds FundCategory as a seventh.
                        if (processParameters.Item("AMCID") != null && processParameters.Item("FundManager") != null)
                        {
                            str = "EXECUTE " + DBSettings.AppDBName(dataLibrary.DBInUse) + "." + DBSettings.DBObjectOwner + ".spDashBoardFundPerformanceDetailSubCateWise_Recommended " + SqlValue.Number(processParameters.Item("Top N Funds").Value) + ",'" + SqlValue.Text(processParameters.Item("Return Type").Value) + "','" + SqlValue.Text(processParameters.Item("Period").Value) + "','" + SqlValue.Text(processParameters.Item("Fund Option").Value) + "'," + SqlValue.Number(processParameters.Item("AMCID").Value) + ",'" + SqlValue.Text(processParameters.Item("FundManager").Value) + "'";                        
                        }
                        else
                        {
                            str = "EXECUTE " + DBSettings.AppDBName(dataLibrary.DBInUse) + "." + DBSettings.DBObjectOwner + ".spDashBoardFundPerformanceDetailSubCateWise_Recommended " + SqlValue.Number(processParameters.Item("Top N Funds").Value) + ",'" + SqlValue.Text(processParameters.Item("Return Type").Value) + "','" + SqlValue.Text(processParameters.Item("Period").Value) + "','" + SqlValue.Text(processParameters.Item("Fund Option").Value) + "',NULL,''," + SqlValue.Number(processParameters.Item("FundCategory").Value); ;                        
                        }
                    }
                    else
                    {
                        try
                        {
                            sortBy = Convert.ToString(processParameters.Item("SortBy").Value);
                        }
                        catch { }
                        
                        try
                        {
                            isSIP = Convert.ToBoolean(processParameters.Item("IsSIP").Value);
                        }
                        catch { }

                        // This form sends eight arguments ending with sub-category, quoted SortBy,
                        // quoted Source and the IsSIP flag. The flag is written by bool.ToString,
                        // so the text True or False follows the last comma, and an unreadable
                        // IsSIP gives False.
                        str = "EXECUTE " + DBSettings.AppDBName(dataLibrary.DBInUse) + "." + DBSettings.DBObjectOwner + ".spDashBoardFundPerformanceDetailSubCateWise_Recommended " + SqlValue.Number(processParameters.Item("Top N Funds").Value) + ",'" + SqlValue.Text(processParameters.Item("Return Type").Value) + "','" + SqlValue.Text(processParameters.Item("Period").Value) + "','" + SqlValue.Text(processParameters.Item("Fund Option").Value) + "'," + SqlValue.Number(processParameters.Item("FundSubCategory").Value) + ",'" + SqlValue.Text(sortBy) + "','" + SqlValue.Text(source) + "'," + isSIP.ToString();

                        // FundCategory becomes an optional ninth argument and is appended only
                        // when that parameter is present.
                        if( processParameters.Item("FundCategory") != null )                        
                        {
                            str = str + "," + SqlValue.Number(processParameters.Item("FundCategory").Value);
                        }
                        

                    }
                }
                else
                {
                    try
                    {
                        sortBy = Convert.ToString(processParameters.Item("SortBy").Value);
                    }
                    catch
                    {
                    }
                    // The SIP form sends seven arguments, the same as the recommended form without
                    // the IsSIP flag.
                    str = "EXECUTE " + DBSettings.AppDBName(dataLibrary.DBInUse) + "." + DBSettings.DBObjectOwner + ".spDashBoardFundPerformanceDetailSubCateWise_Recommended " + SqlValue.Number(processParameters.Item("Top N Funds").Value) + ",'" + SqlValue.Text(processParameters.Item("Return Type").Value) + "','" + SqlValue.Text(processParameters.Item("Period").Value) + "','" + SqlValue.Text(processParameters.Item("Fund Option").Value) + "',"
                        + SqlValue.Number(processParameters.Item("FundSubCategory").Value) + ",'" + SqlValue.Text(sortBy) + "','" + SqlValue.Text(source) + "'";                
                }

                tbl = dataLibrary.GetDataTable(str, "TopFundsClassWise");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Disposes and clears the field even on failure, as GetTopFundsSubCateWise does.
                dataLibrary.Dispose();
                dataLibrary = null;
            }
            return tbl;
        }

        #region IProcessReportDataEx Members

        /// <summary>
        /// Returns null for an unknown method name, because no case creates the DataSet then. In
        /// every case the finally block disposes the DataLib if a query method has not already done
        /// so, so each instance handles one call.
        /// </summary>
        public System.Data.DataSet ProcessReportDataEx(ProcessParameters processParameters, string methodName)
        {
            try
            {

                DataTable dtReport = null;
                DataSet ds = null;
                DataTable dt = null;
                Boolean showBenchmark;

                switch (methodName)
                {
                    case "GetTopFundsClassWise":
                        ds = new DataSet();
                        dtReport = GetTopFundsClassWise(processParameters);
                        ds.Tables.Add(dtReport);
                        // ShowBenchmarkDetails is optional and defaults to false. When it is true,
                        // the benchmark table is added as the second table after the class-wise
                        // table, which works only because GetTopFundsClassWise leaves the DataLib
                        // open.
                        if (processParameters.Item("ShowBenchmarkDetails") != null)
                        {
                            showBenchmark = Convert.ToBoolean(processParameters.Item("ShowBenchmarkDetails").Value);
                        }
                        else
                        {
                            showBenchmark = false;
                        }
                        if (showBenchmark)
                        {
                            dt = GetBenchmarkData(processParameters);
                            ds.Tables.Add(dt);
                        }
                        break;
                    case "GetTopFundsSubCateWise":
                        ds = new DataSet();                        
                            dtReport = GetTopFundsSubCateWise(processParameters);
                           
                        ds.Tables.Add(dtReport);
                        break;
                    case "GetTopFundsSubCateWise_Recommended":
                        {
                            ds = new DataSet();
                            dtReport = GetTopFundsSubCateWise_Recommended(processParameters);
                            ds.Tables.Add(dtReport);
                        }
                        break;
                }

                return ds;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (dataLibrary != null)
                {
                    dataLibrary.Dispose();
                    dataLibrary = null;
                }
            }
        }

        #endregion

        #region IProcessReportData Members

        /// <summary>
        /// Always throws; this class returns report data only through ProcessReportDataEx.
        /// </summary>
        public System.Data.DataSet ProcessReportData(ProcessParameters processParameters)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
