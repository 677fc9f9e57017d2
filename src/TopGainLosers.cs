/*
 * Runs one stored procedure for top gainers or losers and returns its rows wrapped in a DataSet.
 * ProcessReportDataEx ignores the method name and always makes this call, while ProcessReportData
 * always throws.
 */
using System;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Report;
using System.Data;
using Bralerio.Shared.VMGold;

namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF
{
    public class TopGainLosers : IProcessReportDataEx, IProcessReportData
    {
        DataLib dataLibrary = null;

        public TopGainLosers(DataLib datalib)
        {
            dataLibrary = datalib;
        }


        #region IProcessReportDataEx Members

        /// <summary>
        /// Any methodName, including null, gives the same single-table DataSet, and the DataLib is
        /// not disposed here.
        /// </summary>
        public System.Data.DataSet ProcessReportDataEx(ProcessParameters processParameters, string methodName)
        {
            DataTable dtReport = null;
            DataSet ds = null;
            ds = new DataSet();
            dtReport = GetTopGainerLoser(processParameters);
            ds.Tables.Add(dtReport);
            return ds;
        }

        #endregion

        #region IProcessReportData Members

        public System.Data.DataSet ProcessReportData(ProcessParameters processParameters)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        public DataTable GetTopGainerLoser(ProcessParameters processParameters)
        {
            string queryString = "";
            DataTable dt = null;
            try
            {

                // Sends the as-on date as quoted text, then the top-X count, the weekly/daily
                // selector and the gainers/losers selector as numbers. Both catch blocks rethrow
                // unchanged, so errors reach the caller with their original stack.
                queryString = "EXECUTE " + DBSettings.SysDBName + "." + DBSettings.DBObjectOwner + ".spGetTopGainersLosers "
                + "'" + SqlValue.Text(processParameters.Item("As On Date").Value) + "',"
                + SqlValue.Number(processParameters.Item("Top X Gainers/Losers").Value) + ","
                + SqlValue.Number(processParameters.Item("WeeklyOrDaily").Value) + ","
                + SqlValue.Number(processParameters.Item("GainersOrLosers").Value);
                // The table is always named TopGainersDaily, whatever WeeklyOrDaily selects.
                dt = dataLibrary.GetDataTable(queryString, "TopGainersDaily");            
            }
            catch (System.Data.SqlClient.SqlException)
            {                
                throw;
            }
            catch (Exception)
            {                
                throw;
            }
            return dt;
        }

    }
}
