// Stand-in for the maker's Bralerio.Shared.VMGold.DBSettings, which no registry serves:
// the names of the databases and of their object owner, as the stand-in databases in stubs/db use them.
namespace Bralerio.Shared.VMGold
{
    public static class DBSettings
    {
        public const string DBObjectOwner = "dbo";

        public const string SysDBName = "SysDB";

        public static string AppDBName(string dbInUse)
        {
            return dbInUse;
        }

        public static string CommonDBName(string dbInUse)
        {
            return "CommonDB";
        }
    }
}
