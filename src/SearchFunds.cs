/*
 * Runs a paged fund search. Up to four optional DataViews of selected IDs are each handed to
 * CommonLib.CreateTempTable on a connection from DataLib. spFundMastGet is then executed with the
 * keyword, fund manager, table name, page number and page size, and the DataSet from
 * ExecuteDataset is returned. Both interface methods are implemented explicitly, so callers must
 * go through the interface types, and ProcessReportData throws.
 */
using System;
using System.Data;
using Bralerio.Shared.Report;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;

namespace Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF
{
  public   class SearchFunds : IProcessReportDataEx, IProcessReportData
    {

      #region data members

      private DataLib dataLibrary = null;

      #endregion

      #region public member methods

      public SearchFunds(DataLib datalib)
      {

          dataLibrary = datalib;
      }

      #endregion

      #region IProcessReportDataEx Members
      DataSet IProcessReportDataEx.ProcessReportDataEx(ProcessParameters processParameters, string methodName)
      {
          IDbConnection conn = null;
          CommonLib objCommonLibSQLDAL = null;
          ProcessParameters param = null;
          DataSet ds = null;
          DataView dvAMC = null;
		DataView dvCate = null;	
        DataView dvSubCate = null;
        DataView dvClass = null; 
        string keyWords = "";
          string fundManag = "";
          string sqlQry = "";
          string tableName = "";
          int iPageNumber =0;
          int iPageSize=0;
          try
          {
              param = processParameters;
              // Each of the four filter views is optional. A missing entry leaves the view null,
              // and a null or empty view skips its CreateTempTable call below.
              if (param.Item("dvAMC") != null)
                  dvAMC = (System.Data.DataView)param.Item("dvAMC").Value;
              if (param.Item("dvCate") != null)
                  dvCate = (System.Data.DataView)param.Item("dvCate").Value;
              if (param.Item("dvSubCate") != null)
                  dvSubCate = (System.Data.DataView)param.Item("dvSubCate").Value;
              if (param.Item("dvClass") != null)
                  dvClass = (System.Data.DataView)param.Item("dvClass").Value;

              // Table Name defaults to an empty string, which is still sent to the procedure as
              // ''.
              if (param.Item("Table Name") != null)
                tableName =System.Convert.ToString( param.Item("Table Name").Value);
              else
                  tableName = "";

              // PageSize and PageNumber default to 0 when absent. PageSize is converted with
              // ToInt16, so it must fit in -32768..32767, while PageNumber takes the full int
              // range.
              if (param.Item("PageSize") != null)
              {
                  iPageSize = System.Convert.ToInt16(param.Item("PageSize").Value);
              }
              if (param.Item("PageNumber") != null)
              {
                  iPageNumber = System.Convert.ToInt32(param.Item("PageNumber").Value);
              }

              // KeyWord and FundManag are required because their Value is dereferenced directly; a
              // null Value throws NullReferenceException.
              keyWords = param.Item("KeyWord").Value.ToString();
              fundManag = param.Item("FundManag").Value.ToString();
              objCommonLibSQLDAL = new CommonLib(dataLibrary);
              conn = dataLibrary.GetConnection();
              // Views with zero rows are skipped, so only filters that select something are passed
              // to CreateTempTable. Each call uses its own table name and the field name IdFld.
              if (dvAMC != null && dvAMC.Count != 0)
              {
                  objCommonLibSQLDAL.CreateTempTable( conn, "TempAMCTable", dvAMC, "IdFld");
              }

              if (dvCate != null && dvCate.Count != 0)
              {
                  objCommonLibSQLDAL.CreateTempTable( conn, "TempCateTable", dvCate, "IdFld");
              }
              if (dvSubCate != null && dvSubCate.Count != 0)
              {
                  objCommonLibSQLDAL.CreateTempTable( conn, "TempSubCateTable", dvSubCate, "IdFld");
              }

              if (dvClass != null && dvClass.Count != 0)
              {
                  objCommonLibSQLDAL.CreateTempTable(conn, "TempClassTable", dvClass, "IdFld");
              }
              // Example: keyword ab, empty fund manager, no table name, page 2 and page size 20
              // give ...spFundMastGet 'ab','','',2,20.
              sqlQry = "EXECUTE " + DBSettings.AppDBName(dataLibrary.DBInUse) + "." + DBSettings.DBObjectOwner + ".spFundMastGet " + "'" + SqlValue.Text(keyWords) + "'" + "," + "'" + SqlValue.Text(fundManag) + "'" + "," + "'" + SqlValue.Text(tableName) + "'" + "," + iPageNumber.ToString() + "," + iPageSize.ToString() + "";
              ds = new DataSet();
              ds = dataLibrary.ExecuteDataset(CommandType.Text, sqlQry);
             
          }
          catch (System.Data.SqlClient.SqlException)
          {
              throw;
          }
          return ds;
      }
      #endregion

      #region IProcessReportData Members
      /// <summary>
      /// This explicit implementation always throws, so the class is usable only through
      /// IProcessReportDataEx.
      /// </summary>
      DataSet IProcessReportData.ProcessReportData(ProcessParameters processParameters)
      {
          throw new Exception("The method or operation is not implemented.");
      }

      #endregion
    }
}
