// Does the host's part: makes a DataLib, creates the named class with it, fills ProcessParameters
// from name=value arguments, calls ProcessReportDataEx (or ProcessReportData when no method name
// is given) and prints every table of the DataSet.
// Usage: dotnet run --project example -- <Class> [<methodName>] [name=value ...]
// The connection string comes from MF_CONNECTION, by default the local stand-in database.
using System.Data;
using Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Report;

if (args.Length == 0)
{
    Console.WriteLine("usage: <Class> [<methodName>] [name=value ...]");
    return 1;
}
string connectionString = Environment.GetEnvironmentVariable("MF_CONNECTION")
    ?? "Server=localhost;Database=AppDB;User ID=backend;Password=backend";
Type type = typeof(FundPerformance).Assembly.GetType(typeof(FundPerformance).Namespace + "." + args[0], true);
string methodName = args.Length > 1 && !args[1].Contains('=') ? args[1] : null;

ProcessParameters parameters = new ProcessParameters();
foreach (string argument in args.Skip(methodName == null ? 1 : 2))
{
    string name = argument.Substring(0, argument.IndexOf('='));
    string value = argument.Substring(name.Length + 1);
    if (!name.StartsWith("dv"))
    {
        parameters.Add(name, value);
        continue;
    }
    DataTable ids = new DataTable();
    ids.Columns.Add("IdFld");
    foreach (string id in value.Split(','))
        ids.Rows.Add(id);
    parameters.Add(name, ids.DefaultView);
}

using DataLib dataLib = new DataLib(connectionString);
object report = Activator.CreateInstance(type, dataLib);
DataSet ds = methodName == null
    ? ((IProcessReportData)report).ProcessReportData(parameters)
    : ((IProcessReportDataEx)report).ProcessReportDataEx(parameters, methodName);
if (ds == null)
{
    Console.WriteLine("No DataSet.");
    return 0;
}
foreach (DataTable table in ds.Tables)
{
    Console.WriteLine("Table " + table.TableName);
    Console.WriteLine(string.Join(" | ", table.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
    foreach (DataRow row in table.Rows)
        Console.WriteLine(string.Join(" | ", row.ItemArray));
}
return 0;
