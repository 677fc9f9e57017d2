using System.Data;
using System.Data.Common;
using Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF;
using Bralerio.Shared.DataAccess;

public class TopFundsTests
{
    /// <summary>
    /// The trailing ';' lets each case's parameters follow on directly.
    /// </summary>
    private const string Common = "Top N Funds=2;Return Type=Absolute;Period=1Y;Fund Option=Growth;AppDBName=AppDB;";

    /// <summary>
    /// The DataLib is disposed on return. This is harmless because the DataSet has already been
    /// filled into memory.
    /// </summary>
    private static DataSet Run(string method, string parameters)
    {
        using DataLib db = Host.Open();
        return new TopFunds(db).ProcessReportDataEx(Host.Parameters(Common + parameters), method);
    }

    [Fact]
    public void TopFundsOfEachClassFollowTheUsersDirectSetting()
    {
        DataSet ds = Run("GetTopFundsClassWise", "UserID=1;Sub-Category ID=-1");
        Assert.Equal("6,2,8", Host.Column(ds.Tables["TopFundsClassWise"]));
        // A DataSet's name indexer gives null for an absent table, so this checks that no
        // benchmark table exists without ShowBenchmarkDetails.
        Assert.Null(ds.Tables["BenchmarkData"]);
    }

    [Fact]
    public void BenchmarkTableWhenAskedFor()
    {
        DataSet ds = Run("GetTopFundsClassWise", "UserID=3;Sub-Category ID=-1;ShowBenchmarkDetails=true");
        Assert.Equal("6,4,3,8", Host.Column(ds.Tables["TopFundsClassWise"]));
        // With ShowBenchmarkDetails=true, the same call also returns a BenchmarkData table, one
        // row per benchmark.
        Assert.Equal("Large Cap Index,Mid Cap Index", Host.Column(ds.Tables["BenchmarkData"], "BenchmarkName"));
    }

    [Theory]
    [InlineData("UserID=2;AMCID=2;FundManager=A Khan", "4")]
    [InlineData("UserID=3;FundCategory=2", "7,8")]
    [InlineData("UserID=3;IsCallFromRecomFund=true;FundSubCategory=-1;SortBy=FundName;SortOrder=1", "2,1")]
    [InlineData("UserID=1;IsCallFromRecomFund=true;FundSubCategory=-1;EcrBSE=EcrBSE;IsSIP=1", "6,3")]
    [InlineData("UserID=1;IsCallFromRecomFundForSIP=true;FundSubCategory=12", "6")]
    public void TopFundsOfEachSubCategory(string parameters, string funds)
    {
        Assert.Equal(funds, Host.Column(Run("GetTopFundsSubCateWise", parameters).Tables["TopFundsClassWise"]));
    }

    [Theory]
    [InlineData("AMCID=1;FundManager=R Mehta", "2,7")]
    [InlineData("FundCategory=2", "8,7")]
    [InlineData("IsCallFromRecomFund=true;FundSubCategory=-1;Source=Mobile;IsSIP=true", "6,4")]
    [InlineData("IsCallFromRecomFundForSIP=true;FundSubCategory=-1;Source=Web", "3,2")]
    public void RecommendedTopFunds(string parameters, string funds)
    {
        Assert.Equal(funds, Host.Column(Run("GetTopFundsSubCateWise_Recommended", parameters).Tables["TopFundsClassWise"]));
    }

    [Theory]
    [InlineData("D", "G", "3,1")]
    [InlineData("D", "L", "4,2")]
    [InlineData("W", "G", "1,2")]
    public void TopGainersAndLosers(string weeklyOrDaily, string gainersOrLosers, string funds)
    {
        using DataLib db = Host.Open();
        // The method name is empty, and the table read below is TopGainersDaily even for the
        // weekly case "W".
        DataSet ds = new TopGainLosers(db).ProcessReportDataEx(Host.Parameters(
            "As On Date=2026-12-11;Top X Gainers/Losers=2;WeeklyOrDaily=" + weeklyOrDaily + ";GainersOrLosers=" + gainersOrLosers), "");
        Assert.Equal(funds, Host.Column(ds.Tables["TopGainersDaily"]));
    }

    [Fact]
    public void TopGainersAndLosersPassOnTheDatabasesError()
    {
        using DataLib db = Host.Open();
        // February 30 is not a real date. The test expects the database's error to come through as
        // a DbException, and ThrowsAny also accepts a subclass such as MySqlException.
        Assert.ThrowsAny<DbException>(() => new TopGainLosers(db).ProcessReportDataEx(Host.Parameters(
            "As On Date=2026-02-30;Top X Gainers/Losers=2;WeeklyOrDaily=D;GainersOrLosers=G"), ""));
    }
}
