/*
 * Answers the Nfo dashboard. GetDashBoardParameters goes to DashBordParameters, and GetNfo runs
 * spDashBoardNFOGet1 with a full-view flag and a fund type and returns its rows as one table in a
 * new DataSet. Other method names and ProcessReportData give null. Queries use the DataLib given
 * to the constructor.
 */
using System;
using System.Data;
using Bralerio.Shared.Report;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;
using System.Configuration;

namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF
{
    public class Nfo : IProcessReportDataEx, IProcessReportData
    {
        #region data members

        private DataLib dataLibrary = null;
        string configFilePath;
        #endregion

        #region Public member methods

        public Nfo(DataLib datalib)
        {
            configFilePath = ConfigurationSettings.AppSettings["ConfigFilePath"];
            dataLibrary = datalib;
        }

        #endregion

        #region IProcessReportDataEx Members

        public DataSet ProcessReportDataEx(ProcessParameters processParameters, string methodName)
        {
            DataSet dsDashboard = null;
            DashBordParameters dashBoad = null;
            try
            {
                // An unmatched method name falls to default and leaves dsDashboard null.
                switch (methodName)
                {
                    case "GetDashBoardParameters":
                        dsDashboard = new DataSet();
                        dashBoad = new DashBordParameters(dataLibrary);
                        dsDashboard = dashBoad.ProcessDashBoardParameters(processParameters);
                        break;
                    case "GetNfo":
                        // dtNfo is declared inside a case, so its scope is the whole switch block,
                        // and another case could not declare the same name.
                        DataTable dtNfo = null;
                        dsDashboard = new DataSet();
                        dtNfo = this.GetNfo(processParameters);
                        dsDashboard.Tables.Add(dtNfo);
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

        #region Private member methods

        private DataTable GetNfo(ProcessParameters processParameters)
        {
            DataTable dt = new DataTable();
            string strSQL = "";
            IDbConnection conn = null;
            int fullView = 0;
            string fundType = string.Empty;
            try
            {

                // FullView is optional and defaults to 0. When present it is converted with
                // ToInt16, so a value outside -32768..32767 throws OverflowException and a
                // non-numeric one throws FormatException.
                if (processParameters.Item("FullView") != null)
                {
                    fullView = Convert.ToInt16(processParameters.Item("FullView").Value);
                }

                // FundType is read without a null check on the Item result, so that entry must be
                // present.
                fundType = Convert.ToString(processParameters.Item("FundType").Value);
                // The connection from DataLib is passed to GetDataTable for this single query.
                conn = dataLibrary.GetConnection();

                // The first two arguments are fixed at 0 and 1, followed by fullView and fundType.
                // Example: FullView 1 and FundType 2 give ...spDashBoardNFOGet1 0, 1,1,2. A fund
                // type containing anything other than letters, digits, dots or minus signs is sent
                // quoted by SqlValue.Number.
                strSQL = "EXECUTE  " + DBSettings.AppDBName(dataLibrary.DBInUse) + "." + DBSettings.DBObjectOwner + ".spDashBoardNFOGet1 0, 1," + fullView.ToString() + "," + SqlValue.Number(fundType);


                dt = dataLibrary.GetDataTable(conn, strSQL, "nfoTable");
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

        #endregion

        #region IProcessReportData Members

        public DataSet ProcessReportData(ProcessParameters processParameters)
        {
            return null;
        }

        #endregion
    }

}
