using System.Data;
using System.Globalization;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Report;

// Does the host's part for the tests, on the stand-in databases that stubs/db/start loads.
internal static class Host
{
    internal static DataLib Open()
    {
        return new DataLib(Environment.GetEnvironmentVariable("MF_CONNECTION")
            ?? "Server=localhost;Database=AppDB;User ID=backend;Password=backend");
    }

    /// <summary>Parameters from "name=value;name=value".</summary>
    internal static ProcessParameters Parameters(string pairs)
    {
        ProcessParameters parameters = new ProcessParameters();
        foreach (string pair in pairs.Split(';', StringSplitOptions.RemoveEmptyEntries))
            parameters.Add(pair.Substring(0, pair.IndexOf('=')), pair.Substring(pair.IndexOf('=') + 1));
        return parameters;
    }

    /// <summary>The column's values, joined with commas.</summary>
    internal static string Column(DataTable table, string name = "FundID")
    {
        return string.Join(",", table.Rows.Cast<DataRow>().Select(row => Convert.ToString(row[name], CultureInfo.InvariantCulture)));
    }
}
