/*
 * Serves the fund performance dashboard. ProcessReportDataEx routes GetDashBoardParameters to
 * DashBordParameters and GetFundPerformanceData to a call of spDashBoardFundPerformance built from
 * five dashboard settings, and that table is wrapped in a new DataSet. Unknown method names give
 * null, as does ProcessReportData. The DataLib from the constructor supplies the database name and
 * runs every query.
 */
using System.Data;
using Bralerio.Shared.Report;
using Bralerio.Shared.DataAccess;
using System.Text;
using Bralerio.Shared.VMGold;

namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF
{
    public class FundPerformance : IProcessReportDataEx, IProcessReportData
    {
        #region data members

        private DataLib dataLibrary = null;

        #endregion

        #region public interface methods

        public FundPerformance(DataLib datalib)
        {
            dataLibrary = datalib;
        }
       
        #endregion

        #region IProcessReportDataEx Members

        public DataSet ProcessReportDataEx(ProcessParameters processParameters, string methodName)
        {
            DataSet dsDashboard = null;
            DashBordParameters dashBoad = null;
            DataTable dtFunPerformanceData = null;
            try
            {
                // Each case builds its own result. For GetDashBoardParameters the DataSet comes
                // entirely from DashBordParameters, and an unmatched name leaves dsDashboard null.
                switch (methodName)
                {
                    case "GetDashBoardParameters":
                        dsDashboard = new DataSet();
                        dashBoad = new DashBordParameters(dataLibrary);
                        dsDashboard = dashBoad.ProcessDashBoardParameters(processParameters);
                        break;
                    case "GetFundPerformanceData":
                        dsDashboard = new DataSet();
                        dtFunPerformanceData = this.GetFundPerformanceData(processParameters);
                        dsDashboard.Tables.Add(dtFunPerformanceData);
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

        #endregion

        #region private member methods

        private DataTable GetFundPerformanceData(ProcessParameters processParameters)
        {
            DataTable dt = null;
            StringBuilder strSQL = null;

            try
            {
                strSQL = new StringBuilder();
                // Arguments are positional: subcategory, period, top count, fund option, fund
                // return. FundPerformanceDetail passes the same settings in a different order.
                strSQL.Append("EXECUTE " + DBSettings.AppDBName(dataLibrary.DBInUse) + "." + DBSettings.DBObjectOwner + ".spDashBoardFundPerformance ");
                // Numeric settings go through SqlValue.Number and text settings are quoted after
                // SqlValue.Text. Example: subcategory 3, period 1Y, top 10, option G and return R
                // give ...spDashBoardFundPerformance 3,'1Y',10,'G','R'.
                strSQL.Append(SqlValue.Number(processParameters.Item("Fund Performance Default Subcategory").Value) + ",");
                // The period key is read exactly as spelled here, and FundPerformanceDetail uses
                // the same spelling, so callers must supply it that way.
                strSQL.Append("'" + SqlValue.Text(processParameters.Item("Fund Perfomance Default Period").Value) + "',");
                strSQL.Append(SqlValue.Number(processParameters.Item("Top X Performing Funds").Value) + ",");
                strSQL.Append("'" + SqlValue.Text(processParameters.Item("Fund Performance Default FundOption").Value) + "',");
                strSQL.Append("'" + SqlValue.Text(processParameters.Item("Fund Performance Default FundReturn").Value) + "'");
                // Every setting is read through Item(...).Value without a null check, so each of
                // the five keys must be present.
                dt = dataLibrary.GetDataTable(strSQL.ToString(), "FundPerformanceData");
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

        #region IProcessReportData Members

        public DataSet ProcessReportData(ProcessParameters processParameters)
        {
            return null;
        }

        #endregion


    }

}
