// Stand-in for the maker's Bralerio.Shared.DataAccess.CommonLib, which no registry serves.
using System.Data;
using MySqlConnector;

namespace Bralerio.Shared.DataAccess
{
    public class CommonLib
    {
        public CommonLib(DataLib datalib)
        {
        }

        /// <summary>Makes a temporary table of that name on the connection, holding the field's values from the view's rows.</summary>
        public void CreateTempTable(IDbConnection conn, string tableName, DataView view, string fieldName)
        {
            MySqlConnection connection = (MySqlConnection)conn;
            new MySqlCommand("DROP TEMPORARY TABLE IF EXISTS `" + tableName + "`", connection).ExecuteNonQuery();
            new MySqlCommand("CREATE TEMPORARY TABLE `" + tableName + "` (`" + fieldName + "` VARCHAR(100))", connection).ExecuteNonQuery();
            foreach (DataRowView row in view)
            {
                MySqlCommand insert = new MySqlCommand("INSERT INTO `" + tableName + "` VALUES (@value)", connection);
                insert.Parameters.AddWithValue("@value", row[fieldName]);
                insert.ExecuteNonQuery();
            }
        }
    }
}
