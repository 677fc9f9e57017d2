/*
 * Returns a dashboard's parameter table through the plain IProcessReportData entry point, which
 * takes no method name. It builds spDashBoardParameterGet from UserID and DashID against the
 * application database chosen by DBInUse, renames the table DashBoardParameterTable and places it
 * in a new DataSet.
 */
using System;
using System.Data;
using Bralerio.Shared.Report;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;

namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF
{
    public class DashBordParametersMI : IProcessReportData
    {
        #region data members

        private DataLib dataLibrary = null;

        #endregion

        #region interface methods

        public DashBordParametersMI(DataLib datalib)
        {

            dataLibrary = datalib;
        }

        public DataSet ProcessReportData(ProcessParameters processParameters)
        {
            DataSet ds = new DataSet();
            DataTable dtDashboardParams = null;
            // The keys are converted before the try block, so a non-numeric value throws
            // FormatException before the query runs.
            int UserId = System.Convert.ToInt32(processParameters.Item("UserID").Value);
            int AppID = System.Convert.ToInt32(processParameters.Item("AppID").Value);
            int DashboardID = System.Convert.ToInt32(processParameters.Item("DashID").Value);
            try
            {
                // The call is the same one DashBordParameters makes except that it targets
                // AppDBName instead of CommonDBName. Example: UserID 5 and DashID 2 give
                // ...spDashBoardParameterGet 5 ,2.
                dtDashboardParams = dataLibrary.GetDataTable("EXECUTE " + DBSettings.AppDBName(dataLibrary.DBInUse) + "." + DBSettings.DBObjectOwner + ".spDashBoardParameterGet " + UserId.ToString() + " ," + DashboardID.ToString());
                dtDashboardParams.TableName = "DashBoardParameterTable";
                ds.Tables.Add(dtDashboardParams);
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
