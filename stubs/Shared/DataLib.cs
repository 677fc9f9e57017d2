// Stand-in for the maker's Bralerio.Shared.DataAccess.DataLib, which no registry serves.
// It runs the library's SQL on the MariaDB stand-in databases (stubs/db) through MySqlConnector,
// on one connection that stays open for its life, and turns T-SQL's "EXECUTE db.owner.procedure args"
// into MariaDB's "CALL db.procedure(args)".
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace Bralerio.Shared.DataAccess
{
    public class DataLib : IDisposable
    {
        private static readonly Regex Execute = new Regex(@"^\s*EXEC(UTE)?\s+(?<name>\S+)(?<args>.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex Plain = new Regex(@"^('.*'|-?\d+(\.\d+)?|NULL)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        private readonly MySqlConnection connection;

        public DataLib(string connectionString)
        {
            connection = new MySqlConnection(connectionString);
            connection.Open();
            // T-SQL strings know no backslash escapes.
            new MySqlCommand("SET SESSION sql_mode = CONCAT(@@sql_mode, ',NO_BACKSLASH_ESCAPES')", connection).ExecuteNonQuery();
        }

        public string DBInUse => connection.Database;

        public IDbConnection GetConnection()
        {
            return connection;
        }

        public DataTable GetDataTable(string sql)
        {
            return GetDataTable(connection, sql, "");
        }

        public DataTable GetDataTable(string sql, string tableName)
        {
            return GetDataTable(connection, sql, tableName);
        }

        public DataTable GetDataTable(IDbConnection conn, string sql, string tableName)
        {
            DataTable table = new DataTable(tableName);
            using (MySqlDataAdapter adapter = new MySqlDataAdapter(Command(conn, CommandType.Text, sql)))
                adapter.Fill(table);
            return table;
        }

        public DataSet ExecuteDataset(CommandType commandType, string sql)
        {
            return ExecuteDataset(connection, commandType, sql);
        }

        public DataSet ExecuteDataset(IDbConnection conn, CommandType commandType, string sql)
        {
            DataSet dataSet = new DataSet();
            using (MySqlDataAdapter adapter = new MySqlDataAdapter(Command(conn, commandType, sql)))
                adapter.Fill(dataSet);
            return dataSet;
        }

        public void Dispose()
        {
            connection.Dispose();
        }

        private MySqlCommand Command(IDbConnection conn, CommandType commandType, string sql)
        {
            MySqlConnection on = (MySqlConnection)conn;
            return new MySqlCommand(ToMariaDB(on, sql), on) { CommandType = commandType };
        }

        /// <summary>EXECUTE [db].owner.procedure a, b: CALL db.procedure(a, b, NULL...), an unquoted word as a string
        /// and missing trailing arguments as NULL up to the procedure's parameter count; any other SQL as it is.</summary>
        private static string ToMariaDB(MySqlConnection conn, string sql)
        {
            Match match = Execute.Match(sql);
            if (!match.Success)
                return sql;
            string[] name = match.Groups["name"].Value.Replace("[", "").Replace("]", "").Split('.');
            string database = name.Length == 3 ? name[0] : conn.Database;
            string procedure = name[name.Length - 1];

            List<string> arguments = new List<string>();
            string rest = match.Groups["args"].Value;
            if (rest.Trim().Length > 0)
            {
                bool quoted = false;
                int start = 0;
                for (int i = 0; i <= rest.Length; i++)
                {
                    if (i < rest.Length && rest[i] == '\'')
                        quoted = !quoted;
                    else if (i == rest.Length || (rest[i] == ',' && !quoted))
                    {
                        string argument = rest.Substring(start, i - start).Trim();
                        arguments.Add(Plain.IsMatch(argument) ? argument : "'" + argument.Replace("'", "''") + "'");
                        start = i + 1;
                    }
                }
            }

            MySqlCommand count = new MySqlCommand("SELECT COUNT(*) FROM information_schema.PARAMETERS WHERE SPECIFIC_SCHEMA = @db AND SPECIFIC_NAME = @name AND ROUTINE_TYPE = 'PROCEDURE'", conn);
            count.Parameters.AddWithValue("@db", database);
            count.Parameters.AddWithValue("@name", procedure);
            for (long n = Convert.ToInt64(count.ExecuteScalar()); arguments.Count < n;)
                arguments.Add("NULL");

            return "CALL " + database + "." + procedure + "(" + string.Join(", ", arguments) + ")";
        }
    }
}
