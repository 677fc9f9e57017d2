/*
 * Serves the business performance dashboard by method name. ProcessReportDataEx either asks
 * DashBordParameters for the dashboard's parameter table or runs spDashBoardBusinessPerformance
 * with four date-range bounds and a chart-value setting, wrapping that table in a new DataSet. The
 * DataLib passed to the constructor is the only state, and it supplies both the database name and
 * the query execution. ProcessReportData returns null, so data is reached only through
 * ProcessReportDataEx.
 */
using System.Data;
using Bralerio.Shared.Report;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;
using System.Text;
namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF
{
    public class BusinessPerformance :  IProcessReportDataEx, IProcessReportData
    {
        #region data members

        /// <summary>
        /// Used by every query in the class. The constructor does not check it, so a null DataLib
        /// fails with a NullReferenceException on the first request.
        /// </summary>
        private DataLib dataLibrary = null;

        #endregion //data members

        #region public interface methods

        public BusinessPerformance(DataLib datalib)
        {

            dataLibrary = datalib;
        }

        #endregion //public interface method

        #region IProcessReportDataEx Members

        public DataSet ProcessReportDataEx(ProcessParameters processParameters, string methodName)
        {
            DataSet dsDashboard = null;
            DashBordParameters dashBoad = null;
            DataTable dtBusinessPerformance = null;
            try
            {
                // A method name that matches neither case falls to default and returns null rather
                // than an empty DataSet.
                switch (methodName)
                {
                    case "GetDashBoardParameters":
                        dsDashboard = new DataSet();
                        dashBoad = new DashBordParameters(dataLibrary);
                        // The DataSet created on the line above is replaced by the one
                        // DashBordParameters builds, which holds a single table named
                        // DashBoardParameterTable.
                        dsDashboard = dashBoad.ProcessDashBoardParameters(processParameters);
                        break;
                    case "GetBusinessPerformanceData":
                        dsDashboard = new DataSet();
                        dtBusinessPerformance = this.GetBusinessPerformanceData(processParameters);
                        dsDashboard.Tables.Add(dtBusinessPerformance);
                        break;
                    default:
                        break;
                }
            }
            catch
            {
                throw;
            }
            return dsDashboard;
        }

        public DataSet ProcessReportData(ProcessParameters processParameters)
        {
            return null;
        }

        #endregion

        #region private member methods

        /// <summary>
        /// The bare throw; in each catch block rethrows the exception with its original stack
        /// trace, so callers see the provider's own SqlException or OleDbException.
        /// </summary>
        private DataTable GetBusinessPerformanceData(ProcessParameters processParameters)
        {
            DataTable dt = null;
            StringBuilder strSQL = null;
            try
            {
                strSQL = new StringBuilder();
                
                // The statement is plain text: the application database chosen by DBInUse, then
                // the object owner, the procedure name and five quoted positional arguments.
                strSQL.Append("EXECUTE " + DBSettings.AppDBName(dataLibrary.DBInUse) + "." + DBSettings.DBObjectOwner + ".spDashBoardBusinessPerformance ");
                // SqlValue.Text doubles single quotes, so a value such as it's is sent as 'it''s'.
                // The argument order (current start, current end, previous start, previous end,
                // chart-value setting) must match the procedure's parameter order.
                strSQL.Append("'" + SqlValue.Text(processParameters.Item("currentDateStartRange").Value) + "',");
                strSQL.Append("'" + SqlValue.Text(processParameters.Item("currentDateEndRange").Value) + "',");
                strSQL.Append("'" + SqlValue.Text(processParameters.Item("previousDateStartRange").Value) + "',");
                strSQL.Append("'" + SqlValue.Text(processParameters.Item("previousDateEndRange").Value) + "',");
                strSQL.Append("'" + SqlValue.Text(processParameters.Item("Show Chart Value in Lacs/Crores/Actuals").Value) + "'");

                dt = dataLibrary.GetDataTable(strSQL.ToString(), "BusinessPerformanceData");
            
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
            }
            return dt;
        }
        #endregion
    }
}
