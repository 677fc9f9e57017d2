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
            ProcessParameter pp = null;
            IDbConnection conn = null;
            DataSet dsDashboard = null;
            DataTable dt = null;
            int fundSubcatID = 0;
            string tableName = "";
            DashBordParameters dashBoad = null;
            ProcessParameter pparam2 = null;
            ProcessParameter amcIdParam = null;
            ProcessParameter param3 = null;
            try
            {
                pp = processParameters.Item("AppDBName");
                conn = dataLibrary.GetConnection();

                if (pp == null)
                {
                    dbName = DBSettings.AppDBName(dataLibrary.DBInUse);
                }
                else
                {
                    dbName = Convert.ToString(pp.Value);
                }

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
                        try
                        {
                            param3 = processParameters.Item("IsMobi");
                        }
                        catch
                        {

                        }
                        if (param3 == null)
                            fundSubcatID = -1;
                        else
                        {
                            if (Convert.ToInt32(param3.Value) == 0)
                                fundSubcatID = -1;
                            else if (Convert.ToInt32(param3.Value) == 1)
                                fundSubcatID = Convert.ToInt32(processParameters.Item("Fund Performance Default Subcategory").Value);
                        }

                        if (amcIdParam == null)
                        {
                            tableName = "Overall";
                            DataTable dtThis = new DataTable();
                            dtThis = this.GetFundPerformanceDetailSubcategorywise(conn, processParameters, fundSubcatID);
                            dtThis.TableName = tableName;
                            dsDashboard.Tables.Add(dtThis);

                            if ((param3 == null) || (Convert.ToInt32(param3.Value) == 0))
                            {
                                dt = GetFundSubcategoryData(conn, dbName);
                                foreach (DataRow dr in dt.Rows)
                                {
                                    tableName = Convert.ToString(dr["LookupDescription"]);
                                    fundSubcatID = Convert.ToInt32(dr["LookupID"]);

                                    DataTable dtThis1 = new DataTable();
                                    dtThis1 = this.GetFundPerformanceDetailSubcategorywise(conn, processParameters, fundSubcatID);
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
                pp = null;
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

        public DataTable GetFundPerformanceDetailSubcategorywise(IDbConnection conn, ProcessParameters processParameters, int fundSubcategoryID)
        {

            DataTable dt = new DataTable();
            StringBuilder strSQL = new StringBuilder();
            ProcessParameter pp = null;
            ProcessParameter fundTypeIdParam = null;
            ProcessParameter param3 = null;
            ProcessParameter param4 = null;
            ProcessParameter param5 = null;
            string tableName = "";
            try
            {
                pp = processParameters.Item("AppDBName");
                if (pp == null)
                {
                    dbName = DBSettings.AppDBName(dataLibrary.DBInUse);
                }
                else
                {
                    dbName = QuoteName(Convert.ToString(pp.Value));
                }

                if (processParameters.Item("IsFMDB") == null)
                    dbName = DBSettings.SysDBName;

                param5 = processParameters.Item("IsEnterprise");

                if (param5 == null || Convert.ToInt32(param5.Value) == 1)
                    tableName = ".Dbo.spDashBoardFundPerformanceDetail ";
                else
                    tableName = ".Dbo.spMelnoRelFundPerformanceDetail ";

                param3 = processParameters.Item("IsMobi");
                if (param3 == null)
                {

                }
                else
                {
                    if (Convert.ToInt32(param3.Value) == 1 && pp != null)
                        dbName = QuoteName(Convert.ToString(pp.Value));
                }

                strSQL.Append("EXECUTE " + dbName + tableName + fundSubcategoryID.ToString() + "," + SqlValue.Number(processParameters.Item("Top X Performing Funds").Value) + ",'" + SqlValue.Text(processParameters.Item("Fund Performance Default FundReturn").Value) + "','" + SqlValue.Text(processParameters.Item("Fund Perfomance Default Period").Value) + "','" + SqlValue.Text(processParameters.Item("Fund Performance Default FundOption").Value) + "'");
                param4 = processParameters.Item("GroupID");

                if (pp != null && param4 != null)
                    strSQL.Append("," + SqlValue.Number(param4.Value));
                else if (param3 == null)
                    strSQL.Append(",null");
                else
                {
                    if (Convert.ToInt32(param3.Value) == 1)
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
                pp = null;
                fundTypeIdParam = null;
            }
            return dt;
        }


        private DataSet GetFundPerformanceDetailForAMC(IDbConnection conn, ProcessParameters processParameters, int fundSubcategoryID)
        {

            DataSet dsDashboard = new DataSet();
            StringBuilder strSQL = new StringBuilder();
            ProcessParameter pp = null;
            ProcessParameter amcIdParam = null;

            try
            {
                pp = processParameters.Item("AppDBName");

                if (pp == null)
                {
                    dbName = DBSettings.AppDBName(dataLibrary.DBInUse);
                }
                else
                {
                    dbName = Convert.ToString(pp.Value);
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
                pp = null;
                amcIdParam = null;
            }
            return dsDashboard;
        }

        private static string QuoteName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return name;
            return "[" + name.Replace("]", "]]") + "]";
        }

        #endregion
    }
}
