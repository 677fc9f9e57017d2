using System.Data;
using Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF;
using Bralerio.Shared.DataAccess;

public class FundPerformanceTests
{
    private const string Defaults = "Fund Performance Default Subcategory=12;Fund Perfomance Default Period=1Y;Top X Performing Funds=2;"
        + "Fund Performance Default FundOption=Growth;Fund Performance Default FundReturn=Absolute;";

    [Fact]
    public void FundPerformanceGivesTheTopFundsOfTheSubCategory()
    {
        using DataLib db = Host.Open();
        DataSet ds = new FundPerformance(db).ProcessReportDataEx(Host.Parameters(
            "Fund Performance Default Subcategory=11;Fund Perfomance Default Period=3Y;Top X Performing Funds=2;"
            + "Fund Performance Default FundOption=Growth;Fund Performance Default FundReturn=Annualised"), "GetFundPerformanceData");
        Assert.Equal("2,1", Host.Column(ds.Tables["FundPerformanceData"]));
        Assert.Equal("14.20,13.35", Host.Column(ds.Tables[0], "ReturnValue"));
    }

    [Fact]
    public void FundPerformanceDetailGivesOverallAndEachSubCategory()
    {
        using DataLib db = Host.Open();
        DataSet ds = new FundPerformanceDetail(db).ProcessReportDataEx(Host.Parameters(Defaults), "GetFundPerformanceDetailData");
        // The order matters: Overall comes first, then one table for each subcategory.
        Assert.Equal(new[] { "Overall", "Large Cap11", "Mid Cap12", "Liquid21", "Gilt22" }, ds.Tables.Cast<DataTable>().Select(t => t.TableName));
        Assert.Equal("3,6", Host.Column(ds.Tables["Overall"]));
        Assert.Equal("4,2", Host.Column(ds.Tables["Large Cap11"]));
    }

    [Theory]
    [InlineData("AppDBName=AppDB;IsMobi=1", "Overall", "3")]
    [InlineData("IsMobi=1", "Overall", "3")]
    [InlineData("AMCID=2;ShowDirectFunds=0", "Table", "4")]
    [InlineData("AppDBName=AppDB;IsFMDB=1;GroupID=1", "Large Cap11", "1")]
    public void FundPerformanceDetailBranches(string parameters, string table, string funds)
    {
        using DataLib db = Host.Open();
        DataSet ds = new FundPerformanceDetail(db).ProcessReportDataEx(Host.Parameters(Defaults + parameters), "GetFundPerformanceDetailData");
        Assert.Equal(funds, Host.Column(ds.Tables[table]));
        Assert.Equal(parameters.Contains("IsMobi") || parameters.Contains("AMCID") ? 1 : 5, ds.Tables.Count);
    }

    [Fact]
    public void FundPerformanceDetailForANonEnterpriseUserShowsTheAMC()
    {
        using DataLib db = Host.Open();
        DataSet ds = new FundPerformanceDetail(db).ProcessReportDataEx(Host.Parameters(Defaults + "IsEnterprise=0"), "GetFundPerformanceDetailData");
        // With IsEnterprise=0, the Overall table gains an AMC column naming each fund's company,
        // in the same row order.
        Assert.Equal("Alpha Mutual Fund,Beta Mutual Fund", Host.Column(ds.Tables["Overall"], "AMC"));
    }
}
