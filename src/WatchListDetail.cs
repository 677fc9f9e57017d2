/*
 * Returns watch-list detail rows for a user and a return type. ProcessReportDataEx accepts only
 * the method name GetFundWatchList; it calls spDashBoardWatchlistDetail in the application
 * database and wraps the single table in a new DataSet. Any other name, and ProcessReportData,
 * return null, and this class never disposes the DataLib.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Report;
using Bralerio.Shared.VMGold;
using Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF;

namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF
{
    public class WatchListDetail : IProcessReportDataEx, IProcessReportData
    {
        DataLib dataLibrary = null;       

        public WatchListDetail(DataLib datalib)
        {
            dataLibrary = datalib;
        }

        #region IProcessReportDataEx Members

        public DataSet ProcessReportDataEx(ProcessParameters processParameters, string methodName)
        {
            DataSet ds = null;
            DataTable dtreport = null;

            try
            {
                switch (methodName)
                {
                    case "GetFundWatchList":
                        ds = new DataSet();
                        dtreport = GetFundWatchList(processParameters);
                        ds.Tables.Add(dtreport);
                        break;
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                dtreport = null;
            }
            return ds;
        }

        private DataTable GetFundWatchList(ProcessParameters processParameters)
        {
            DataTable dataTable = null;
            System.Text.StringBuilder queryBuilder = null;

            try
            {
                queryBuilder = new System.Text.StringBuilder();
                // UserID goes through Convert.ToInt32, turning null into 0. Single quotes inside
                // ReturnType are doubled before the value is enclosed, so with the literal text
                // around it a value A'B is sent as 'A''B '.
                queryBuilder.Append("EXECUTE " + DBSettings.AppDBName(dataLibrary.DBInUse) + "." + DBSettings.DBObjectOwner + ".spDashBoardWatchlistDetail " +
                
                                      Convert.ToInt32(processParameters.Item("UserID").Value).ToString() + " , '" +
                                      Convert.ToString(processParameters.Item("ReturnType").Value).Replace("'", "''") + " '");
                // Catches for SQL, OLE DB and other errors all rethrow unchanged; the finally
                // block only drops the builder reference.
                dataTable = dataLibrary.GetDataTable(queryBuilder.ToString(), "fundWatchListTable");
            }
            catch (SqlException)
            {
                throw;
            }
            catch (OleDbException)
            {
                throw;
            }
            catch
            {
                throw;
            }
            finally
            {
                queryBuilder = null;
            }

            return dataTable;
        }

        #endregion

        #region IProcessReportData Interface

        public DataSet ProcessReportData(ProcessParameters processParameters)
        {
            return null;
        }


        #endregion

    }
}
