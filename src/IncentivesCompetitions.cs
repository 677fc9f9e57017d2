/*
 * Supplies the incentive and competition dashboard. Every method name, known or not, runs
 * spDashBoardIncentiveCompetitions in the application database with no arguments and returns its
 * rows as one table in a new DataSet. The DataLib from the constructor is the only state, and
 * ProcessReportData returns null.
 */
using System.Data;
using Bralerio.Shared.Report;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;

namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF
{
    public class IncentivesCompetitions : IProcessReportDataEx, IProcessReportData
    {
        #region data members

        private DataLib dataLibrary = null;

        #endregion

        #region public interface methods

        public IncentivesCompetitions(DataLib datalib)
        {
            dataLibrary = datalib;
        }

        #endregion

        #region IProcessReportDataEx Members

        public DataSet ProcessReportDataEx(ProcessParameters processParameters, string methodName)
        {
          DataSet dsDashboard = null;
            DataTable dtIncentiveCompetitions = null;
            try
            {
                switch (methodName)
                {
                    // The named case shares the default branch, so a null or unmatched method name
                    // still returns the competition data. The class has no GetDashBoardParameters
                    // branch.
                    case "GetIncentiveCompetitionData":
                    default:
                        dsDashboard = new DataSet();
                        dtIncentiveCompetitions = this.GetDashBoardIncentiveCompetitionData(processParameters);
                        dsDashboard.Tables.Add(dtIncentiveCompetitions);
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

        private DataTable GetDashBoardIncentiveCompetitionData(ProcessParameters processParameters)
        {
            DataTable dtDashBoardIncentiveCompetition = null;
            string selectStatement=null;
            try
            {
                
               // The procedure takes no arguments, so processParameters has no effect on the
               // result.
               selectStatement = "EXECUTE " + DBSettings.AppDBName(dataLibrary.DBInUse) + "." + DBSettings.DBObjectOwner + ".spDashBoardIncentiveCompetitions ";
               dtDashBoardIncentiveCompetition = dataLibrary.GetDataTable(selectStatement, "IncentiveCompettionTable");
                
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
            return dtDashBoardIncentiveCompetition;
        }
        #endregion

    }
}
