/*
 * Shared helper that BusinessPerformance, FundPerformance, FundPerformanceDetail and Nfo call for
 * a dashboard's parameter table. It reads UserID, AppID and DashID, runs spDashBoardParameterGet
 * in the common database, renames the result DashBoardParameterTable and returns it in a new
 * DataSet.
 */
using System;
using System.Data;
using Bralerio.Shared.Report;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;


namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF
{
    internal class DashBordParameters 
    {
        #region data members

        DataLib dataLibrary = null;

        #endregion

        #region internal methods

        internal DashBordParameters(DataLib datalib)
        {

            dataLibrary = datalib;
        }

        internal DataSet ProcessDashBoardParameters(ProcessParameters processParameters)
        {
            DataSet ds = new DataSet();
            DataTable dtDashboardParams = null;
            // The conversions happen before the try block, so a non-numeric value throws
            // FormatException straight out of the method.
            int UserId = System.Convert.ToInt32(processParameters.Item("UserID").Value);
            int AppID = System.Convert.ToInt32(processParameters.Item("AppID").Value);
            int DashboardID = System.Convert.ToInt32(processParameters.Item("DashID").Value);
            try
            {
                // This resolves the procedure through CommonDBName, whereas DashBordParametersMI
                // and DashBoardCashFlowMI use AppDBName for the same call. Example: UserID 5 and
                // DashID 2 give ...spDashBoardParameterGet 5 ,2.
                dtDashboardParams = dataLibrary.GetDataTable("EXECUTE " + DBSettings.CommonDBName(dataLibrary.DBInUse) + "." + DBSettings.DBObjectOwner + ".spDashBoardParameterGet " + UserId.ToString() + " ," + DashboardID.ToString());
                dtDashboardParams.TableName = "DashBoardParameterTable";
                ds.Tables.Add(dtDashboardParams);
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
            return ds;
        }



        #endregion
    }
}
