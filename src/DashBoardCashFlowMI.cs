/*
 * Answers two dashboard requests by method name. GetDashBoardParameters returns a user's dashboard
 * parameter table from spDashBoardParameterGet in the application database, and GetDashBoardData
 * returns due cash-flow rows from spGetCashFlowDueData for a start and end date. Both reads go
 * through the DataLib given to the constructor, and the parameterless constructor leaves it null,
 * so an instance built that way throws on either request. Unknown method names and
 * ProcessReportData return null.
 */
using System;
using System.Data;
using Bralerio.Shared.Report;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;

namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF
{
    public class DashBoardCashFlowMI : IProcessReportData, IProcessReportDataEx
    {
        #region data members

        private DataLib dataLibrary = null;

        #endregion

        public DashBoardCashFlowMI()
        {
        }

        public DashBoardCashFlowMI(DataLib datalib)
        {
            dataLibrary = datalib;
        }
        #region public interface methods
        public DataSet ProcessReportData(ProcessParameters processParameters)
        {
            return null;
        }

        public DataSet ProcessReportDataEx(ProcessParameters processParameters, string methodName)
        {
            DataSet ds = null;
            // A null or unmatched methodName reaches default and the method returns null.
            switch (methodName)
            {
                case "GetDashBoardParameters":
                    ds = GetDashBoardParameter(processParameters);
                    break;
                case "GetDashBoardData":
                    ds = GetDashBoardData(processParameters);
                    break;

                default:
                    break;
            }
            return ds;
        }
        #endregion

        #region private methods

        private DataSet GetDashBoardParameter(ProcessParameters processParameters)
        {
            DataSet ds = new DataSet();
            DataTable dtDashboardParams = null;
            // All three keys are converted before the try block, so a non-numeric UserID, AppID or
            // DashID throws FormatException before any query runs. UserID and DashID become the
            // procedure's two numeric arguments.
            int UserId = System.Convert.ToInt32(processParameters.Item("UserID").Value);
            int AppID = System.Convert.ToInt32(processParameters.Item("AppID").Value);
            int DashboardID = System.Convert.ToInt32(processParameters.Item("DashID").Value);
            try
            {
                // Example: UserID 5 and DashID 2 give EXECUTE
                // <appdb>.<owner>.spDashBoardParameterGet 5 ,2.
                dtDashboardParams = dataLibrary.GetDataTable("EXECUTE " + DBSettings.AppDBName(dataLibrary.DBInUse) + "." + DBSettings.DBObjectOwner + ".spDashBoardParameterGet " + UserId.ToString() + " ," + DashboardID.ToString());
                // The table is renamed after the query returns so that callers find it as
                // DashBoardParameterTable.
                dtDashboardParams.TableName = "DashBoardParameterTable";
                ds.Tables.Add(dtDashboardParams);
            }
            catch (System.Data.SqlClient.SqlException)
            {
                throw;
            }
            return ds;
        }

        private DataSet GetDashBoardData(ProcessParameters processParameters)
        {
            DataSet ds = new DataSet();
            DataTable dt;
            string strSQL = "";
            try
            {

                // Both dates are rewritten as day, abbreviated month name and four-digit year. The
                // month name and the date separator that "/" stands for follow the current thread
                // culture.
                string strStartDate = Convert.ToDateTime(processParameters.Item("StartDate").Value).ToString("dd/MMM/yyyy");
                string strEndDate = Convert.ToDateTime(processParameters.Item("EndDate").Value).ToString("dd/MMM/yyyy");
                bool includeLIC = Convert.ToBoolean(processParameters.Item("ShowLICData").Value);
                // The two formatted dates are the only arguments, each inside single quotes.
                strSQL = "EXECUTE " + DBSettings.AppDBName(dataLibrary.DBInUse) + "." + DBSettings.DBObjectOwner + ".spGetCashFlowDueData  '" + strStartDate + "','" + strEndDate + "'";
                dt = dataLibrary.GetDataTable(strSQL, "RECashFlowDueData");
                // A new named DataSet replaces the one created at the top, so the result is called
                // RECashFlowDueDataSet and holds only the RECashFlowDueData table.
                ds = new DataSet("RECashFlowDueDataSet");
                ds.Tables.Add(dt);
            }
            catch (System.Data.SqlClient.SqlException)
            {
                throw;
            }
            return ds;

        }




        #endregion
    }
}
