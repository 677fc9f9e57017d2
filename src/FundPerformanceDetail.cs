/*
 * Builds the fund performance detail dashboard, either as one table per fund subcategory or as the
 * DataSet of a single per-AMC query. ProcessReportDataEx reads the optional AppDBName, AMCID and
 * IsMobi parameters. Without AMCID it calls GetFundPerformanceDetailSubcategorywise once for an
 * Overall table and, only when IsMobi is absent or 0, again for each row GetFundSubcategoryData
 * returns. With AMCID it hands off to GetFundPerformanceDetailForAMC. All these queries share the
 * one connection taken from DataLib at the start, and the dbName field is rewritten by several
 * methods, so its value depends on which one ran last.
 */
using System;
using System.Data;
using Bralerio.Shared.Report;
using Bralerio.Shared.DataAccess;
using System.Text;
using Bralerio.Shared.VMGold;

namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF
{
    public class FundPerformanceDetail : IProcessReportDataEx, IProcessReportData
    {
        #region data members

        private DataLib dataLibrary = null;
        private string configFilePath = "";
        /// <summary>
        /// Written by ProcessReportDataEx, GetFundPerformanceDetailSubcategorywise and
        /// GetFundPerformanceDetailForAMC. ProcessReportDataEx passes it to GetFundSubcategoryData
        /// only after the Overall call, so that call sees the value the subcategory method left
        /// behind.
        /// </summary>
        private string dbName = "";
        #endregion

        #region public interface methods

        public FundPerformanceDetail(DataLib datalib)
        {
            configFilePath = System.Configuration.ConfigurationSettings.AppSettings["ConfigFilePath"];
            dataLibrary = datalib;
        }

        #endregion

        #region IProcessReportDataEx Members

        public DataSet ProcessReportDataEx(ProcessParameters processParameters, string methodName)
        {
            ProcessParameter appDBNameParam = null;
            IDbConnection conn = null;
            DataSet dsDashboard = null;
            DataTable dt = null;
            int fundSubcatID = 0;
            string tableName = "";
            DashBordParameters dashBoad = null;
            ProcessParameter amcIdParam = null;
            ProcessParameter isMobiParam = null;
            try
            {
                appDBNameParam = processParameters.Item("AppDBName");
                // One connection is taken here and handed to every query below, so the Overall
                // table and the per-subcategory tables are all read over it.
                conn = dataLibrary.GetConnection();

                // An absent AppDBName falls back to the application database chosen by DBInUse. A
                // supplied one is used as given here, without the bracket quoting that
                // GetFundPerformanceDetailSubcategorywise applies.
                if (appDBNameParam == null)
                {
                    dbName = DBSettings.AppDBName(dataLibrary.DBInUse);
                }
                else
                {
                    dbName = Convert.ToString(appDBNameParam.Value);
                }

                // AMCID is optional: any exception from the lookup is swallowed and leaves
                // amcIdParam null, and a null amcIdParam selects the subcategory path below.
                try
                {
                    amcIdParam = processParameters.Item("AMCID");
                }
                catch
                {

                }

                switch (methodName)
                {
                    case "GetDashBoardParameters":
                        dsDashboard = new DataSet();
                        dashBoad = new DashBordParameters(dataLibrary);
                        dsDashboard = dashBoad.ProcessDashBoardParameters(processParameters);
                        break;
                    case "GetFundPerformanceDetailData":
                        dsDashboard = new DataSet();
                        // IsMobi uses the same tolerant lookup as AMCID. A failed lookup leaves
                        // isMobiParam null, which the code treats like IsMobi 0.
                        try
                        {
                            isMobiParam = processParameters.Item("IsMobi");
                        }
                        catch
                        {

                        }
                        // fundSubcatID is -1 when IsMobi is absent or 0, the configured default
                        // subcategory when IsMobi is 1, and stays 0 for any other IsMobi value.
                        // Example: IsMobi 1 with Fund Performance Default Subcategory 4 queries
                        // subcategory 4.
                        if (isMobiParam == null)
                            fundSubcatID = -1;
                        else
                        {
                            if (Convert.ToInt32(isMobiParam.Value) == 0)
                                fundSubcatID = -1;
                            else if (Convert.ToInt32(isMobiParam.Value) == 1)
                                fundSubcatID = Convert.ToInt32(processParameters.Item("Fund Performance Default Subcategory").Value);
                        }

                        // Without AMCID the first table is always named Overall and uses the
                        // fundSubcatID chosen above.
                        if (amcIdParam == null)
                        {
                            tableName = "Overall";
                            DataTable dtThis = new DataTable();
                            dtThis = this.GetFundPerformanceDetailSubcategorywise(conn, processParameters, fundSubcatID);
                            dtThis.TableName = tableName;
                            dsDashboard.Tables.Add(dtThis);

                            // Per-subcategory tables are added only when IsMobi is absent or 0;
                            // with IsMobi 1 the result holds just the Overall table.
                            if ((isMobiParam == null) || (Convert.ToInt32(isMobiParam.Value) == 0))
                            {
                                // The dbName passed here is whatever the Overall call above
                                // stored, so moving this line before that call would change which
                                // owner form GetFundSubcategoryData uses.
                                dt = GetFundSubcategoryData(conn, dbName);
                                foreach (DataRow dr in dt.Rows)
                                {
                                    tableName = Convert.ToString(dr["LookupDescription"]);
                                    fundSubcatID = Convert.ToInt32(dr["LookupID"]);

                                    DataTable dtThis1 = new DataTable();
                                    dtThis1 = this.GetFundPerformanceDetailSubcategorywise(conn, processParameters, fundSubcatID);
                                    // The LookupID is appended because DataSet table names must be
                                    // unique. A description Debt with ID 7 becomes Debt7, so rows
                                    // with equal descriptions but different IDs add without a
                                    // DuplicateNameException.
                                    dtThis1.TableName = tableName + Convert.ToString(fundSubcatID);
                                    dsDashboard.Tables.Add(dtThis1);
                                }
                            }
                        }
                        else
                            dsDashboard = this.GetFundPerformanceDetailForAMC(conn, processParameters, fundSubcatID);
                        break;
                    default:
                        break;
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                appDBNameParam = null;
                dt = null;
                tableName = "";
            }
            return dsDashboard;
        }

        #endregion

        #region IProcessReportData Members

        public DataSet ProcessReportData(ProcessParameters processParameters)
        {
            return null;
        }

        #endregion

        #region private member methods

        /// <summary>
        /// Both branches run spFundSubcategoryGet in the system database. appDBName only decides
        /// whether the owner comes from DBObjectOwner (when it equals "") or is written as Dbo, and
        /// a null appDBName takes the Dbo branch because null does not equal "".
        /// </summary>
        private DataTable GetFundSubcategoryData(IDbConnection conn, string appDBName)
        {
            DataTable dt = null;
            string strSQL = "";
            try
            {
                if (appDBName == "")
                {
                    strSQL = "EXECUTE  " + DBSettings.SysDBName + "." + DBSettings.DBObjectOwner + ".spFundSubcategoryGet";
                    dt = dataLibrary.GetDataTable(conn, strSQL, "FundSubcategoryData");
                }
                else
                {
                    strSQL = "EXECUTE " + DBSettings.SysDBName + ".Dbo.spFundSubcategoryGet";
                    dt = dataLibrary.GetDataTable(conn, strSQL, "FundSubcategoryData");
                }
            }
            catch (System.Data.SqlClient.SqlException)
            {
                throw;
            }
            catch (System.Data.OleDb.OleDbException)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                strSQL = "";
            }
            return dt;
        }

        /// <summary>
        /// Resolves the database in three steps, and the last one that applies wins. First it takes
        /// the bracket-quoted AppDBName, or the application database when AppDBName is absent. Next
        /// it switches to SysDBName whenever IsFMDB is absent. Finally it returns to the quoted
        /// AppDBName when IsMobi is 1 and AppDBName was supplied. The result is stored in the
        /// shared dbName field.
        /// </summary>
        public DataTable GetFundPerformanceDetailSubcategorywise(IDbConnection conn, ProcessParameters processParameters, int fundSubcategoryID)
        {

            DataTable dt = new DataTable();
            StringBuilder strSQL = new StringBuilder();
            ProcessParameter appDBNameParam = null;
            ProcessParameter isMobiParam = null;
            ProcessParameter groupIdParam = null;
            ProcessParameter isEnterpriseParam = null;
            string procedureName = "";
            try
            {
                appDBNameParam = processParameters.Item("AppDBName");
                if (appDBNameParam == null)
                {
                    dbName = DBSettings.AppDBName(dataLibrary.DBInUse);
                }
                else
                {
                    dbName = QuoteName(Convert.ToString(appDBNameParam.Value));
                }

                // Only the presence of IsFMDB matters: any entry keeps the choice above, and its
                // absence switches to SysDBName.
                if (processParameters.Item("IsFMDB") == null)
                    dbName = DBSettings.SysDBName;

                isEnterpriseParam = processParameters.Item("IsEnterprise");

                // IsEnterprise absent or equal to 1 selects spDashBoardFundPerformanceDetail; any
                // other value selects spMelnoRelFundPerformanceDetail. Both names start with the
                // dot and the Dbo owner, so they are appended directly after dbName.
                if (isEnterpriseParam == null || Convert.ToInt32(isEnterpriseParam.Value) == 1)
                    procedureName = ".Dbo.spDashBoardFundPerformanceDetail ";
                else
                    procedureName = ".Dbo.spMelnoRelFundPerformanceDetail ";

                isMobiParam = processParameters.Item("IsMobi");
                if (isMobiParam == null)
                {

                }
                else
                {
                    if (Convert.ToInt32(isMobiParam.Value) == 1 && appDBNameParam != null)
                        dbName = QuoteName(Convert.ToString(appDBNameParam.Value));
                }

                // Five positional arguments follow: subcategory, top count, fund return, period,
                // fund option. Example: subcategory -1, top 10, return R, period P and option O
                // give ...spDashBoardFundPerformanceDetail -1,10,'R','P','O'.
                strSQL.Append("EXECUTE " + dbName + procedureName + fundSubcategoryID.ToString() + "," + SqlValue.Number(processParameters.Item("Top X Performing Funds").Value) + ",'" + SqlValue.Text(processParameters.Item("Fund Performance Default FundReturn").Value) + "','" + SqlValue.Text(processParameters.Item("Fund Perfomance Default Period").Value) + "','" + SqlValue.Text(processParameters.Item("Fund Performance Default FundOption").Value) + "'");
                groupIdParam = processParameters.Item("GroupID");

                // Trailing arguments depend on the caller. AppDBName together with GroupID appends
                // the group ID. Otherwise IsMobi absent or not 1 appends ,null, and IsMobi 1
                // appends ,null,null,0,'1'. The procedure therefore receives six or nine
                // arguments.
                if (appDBNameParam != null && groupIdParam != null)
                    strSQL.Append("," + SqlValue.Number(groupIdParam.Value));
                else if (isMobiParam == null)
                    strSQL.Append(",null");
                else
                {
                    if (Convert.ToInt32(isMobiParam.Value) == 1)
                        strSQL.Append(",null,null,0,'1'");
                    else
                        strSQL.Append(",null");
                }

                dt = dataLibrary.GetDataTable(conn, strSQL.ToString(), "fundPerformanceDetail");
            }
            catch (System.Data.SqlClient.SqlException)
            {
                throw;
            }
            catch (System.Data.OleDb.OleDbException)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                strSQL = null;
                appDBNameParam = null;
            }
            return dt;
        }


        /// <summary>
        /// Calls spDashBoardFundPerformanceDetail in the system database with the Dbo owner. After
        /// the same five arguments as the subcategory call, it appends 0, then AMCID or 0, then
        /// ShowDirectFunds only when that entry exists. Example: subcategory -1, top 10, return R,
        /// period P, option O, AMCID 12 and no ShowDirectFunds give -1,10,'R','P','O',0,12.
        /// </summary>
        private DataSet GetFundPerformanceDetailForAMC(IDbConnection conn, ProcessParameters processParameters, int fundSubcategoryID)
        {

            DataSet dsDashboard = new DataSet();
            StringBuilder strSQL = new StringBuilder();
            ProcessParameter appDBNameParam = null;
            ProcessParameter amcIdParam = null;

            try
            {
                appDBNameParam = processParameters.Item("AppDBName");

                if (appDBNameParam == null)
                {
                    dbName = DBSettings.AppDBName(dataLibrary.DBInUse);
                }
                else
                {
                    dbName = Convert.ToString(appDBNameParam.Value);
                }
                strSQL.Append("EXECUTE " + DBSettings.SysDBName + ".Dbo.spDashBoardFundPerformanceDetail " + fundSubcategoryID.ToString() + "," + SqlValue.Number(processParameters.Item("Top X Performing Funds").Value) + ",'" + SqlValue.Text(processParameters.Item("Fund Performance Default FundReturn").Value) + "','" + SqlValue.Text(processParameters.Item("Fund Perfomance Default Period").Value) + "','" + SqlValue.Text(processParameters.Item("Fund Performance Default FundOption").Value) + "'");
                strSQL.Append(",0");
                amcIdParam = processParameters.Item("AMCID");
                if (amcIdParam != null)
                    strSQL.Append("," + SqlValue.Number(amcIdParam.Value));
                else
                    strSQL.Append(",0");

                if (processParameters.Item("ShowDirectFunds") != null)
                    strSQL.Append("," + SqlValue.Number(processParameters.Item("ShowDirectFunds").Value));

                // The whole DataSet from ExecuteDataset is returned as the dashboard result,
                // rather than a single named table as on the subcategory path.
                dsDashboard = dataLibrary.ExecuteDataset(conn, CommandType.Text, strSQL.ToString());

            }
            catch (System.Data.SqlClient.SqlException)
            {
                throw;
            }
            catch (System.Data.OleDb.OleDbException)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                strSQL = null;
                appDBNameParam = null;
                amcIdParam = null;
            }
            return dsDashboard;
        }

        /// <summary>
        /// Wraps a name in square brackets and doubles any closing bracket inside it, so a]b
        /// becomes [a]]b]. Null or empty input is returned unchanged, without brackets.
        /// </summary>
        private static string QuoteName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return name;
            return "[" + name.Replace("]", "]]") + "]";
        }

        #endregion
    }
}
