using System.Data;
using Bralerio.AppServices.DataAccess.SQLServerDAL.VMGold.MF;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Report;

public class DashboardTests
{
    [Fact]
    public void DashboardParametersComeFromTheAppDatabase()
    {
        using DataLib db = Host.Open();
        DataSet ds = new DashBordParametersMI(db).ProcessReportData(Host.Parameters("UserID=2;AppID=1;DashID=1"));
        Assert.Equal("EndDate,Show Chart Value in Lacs/Crores/Actuals,StartDate", Host.Column(ds.Tables["DashBoardParameterTable"], "ParameterName"));
        Assert.Equal("2027-01-31,Crores,2027-01-01", Host.Column(ds.Tables[0], "ParameterValue"));
    }

    [Fact]
    public void DashboardParametersComeFromTheCommonDatabase()
    {
        using DataLib db = Host.Open();
        DataSet ds = new Nfo(db).ProcessReportDataEx(Host.Parameters("UserID=1;AppID=1;DashID=2"), "GetDashBoardParameters");
        Assert.Equal("1Y,Growth,Absolute,-1,3", Host.Column(ds.Tables["DashBoardParameterTable"], "ParameterValue"));
    }

    [Fact]
    public void BusinessPerformanceSumsBothRangesInTheUnit()
    {
        using DataLib db = Host.Open();
        // The two dates of each range are passed as plain strings, and the unit goes in under its
        // full parameter name, slashes and spaces included.
        DataSet ds = new BusinessPerformance(db).ProcessReportDataEx(Host.Parameters(
            "currentDateStartRange=2026-11-01;currentDateEndRange=2026-11-30;previousDateStartRange=2026-10-01;previousDateEndRange=2026-10-31;"
            + "Show Chart Value in Lacs/Crores/Actuals=Lacs"), "GetBusinessPerformanceData");
        DataTable table = ds.Tables["BusinessPerformanceData"];
        Assert.Equal("Purchase,Redemption,SIP", Host.Column(table, "TranType"));
        // Expected values carry two decimals, because Host.Column formats each value with the
        // invariant culture. The previous range has no SIP, so that row shows 0.00 and is not left
        // out.
        Assert.Equal("42.00,12.00,3.50", Host.Column(table, "CurrentValue"));
        Assert.Equal("40.00,8.00,0.00", Host.Column(table, "PreviousValue"));
    }

    [Fact]
    public void CashFlowDueIsWhatFallsDueBetweenTheDates()
    {
        using DataLib db = Host.Open();
        DataSet ds = new DashBoardCashFlowMI(db).ProcessReportDataEx(Host.Parameters("StartDate=2026-12-10;EndDate=2027-01-31;ShowLICData=false"), "GetDashBoardData");
        Assert.Equal("M Das,K Sharma,K Sharma", Host.Column(ds.Tables["RECashFlowDueData"], "ClientName"));
    }

    [Fact]
    public void IncentivesCompetitionsAnswerAnyMethodName()
    {
        using DataLib db = Host.Open();
        // Both the parameter list and the method name carry no meaning here, so the test pins down
        // that the class ignores them.
        DataSet ds = new IncentivesCompetitions(db).ProcessReportDataEx(new ProcessParameters(), "Anything");
        Assert.Equal("1,2", Host.Column(ds.Tables["IncentiveCompettionTable"], "CompetitionID"));
    }

    [Fact]
    public void NewFundOffersFollowFundTypeAndFullView()
    {
        using DataLib db = Host.Open();
        Assert.Equal("1,2,4", Host.Column(new Nfo(db).ProcessReportDataEx(Host.Parameters("FundType=All"), "GetNfo").Tables["nfoTable"], "NFOID"));
        Assert.Equal("1,2,4,3", Host.Column(new Nfo(db).ProcessReportDataEx(Host.Parameters("FundType=All;FullView=1"), "GetNfo").Tables[0], "NFOID"));
    }

    [Fact]
    public void SearchFundsByKeywordAndFundManager()
    {
        using DataLib db = Host.Open();
        // The cast makes the call through the interface, which compiles even where SearchFunds
        // implements the method explicitly.
        DataSet ds = ((IProcessReportDataEx)new SearchFunds(db)).ProcessReportDataEx(Host.Parameters("KeyWord=Bluechip;FundManag=Mehta"), "Search");
        Assert.Equal("2,1", Host.Column(ds.Tables[0]));
        // The second table holds the total count, 2, which matches the two rows of the first
        // table.
        Assert.Equal("2", Host.Column(ds.Tables[1], "TotalRecords"));
    }

    [Fact]
    public void SearchFundsFiltersByTheDataViewAndPages()
    {
        // Builds the same IdFld view that Program.cs builds for "dv" arguments, but with int
        // values, holding the single AMC 2.
        DataTable amcs = new DataTable();
        amcs.Columns.Add("IdFld", typeof(int));
        amcs.Rows.Add(2);
        // "KeyWord=" and "FundManag=" give empty strings, not missing parameters, because
        // Host.Parameters keeps whatever follows the '='.
        ProcessParameters parameters = Host.Parameters("KeyWord=;FundManag=;Table Name=Funds;PageNumber=2;PageSize=2");
        parameters.Add("dvAMC", amcs.DefaultView);
        using DataLib db = Host.Open();
        DataSet ds = ((IProcessReportDataEx)new SearchFunds(db)).ProcessReportDataEx(parameters, "Search");
        Assert.Equal("4,6", Host.Column(ds.Tables[0]));
        Assert.Equal("4", Host.Column(ds.Tables[1], "TotalRecords"));
    }

    [Fact]
    public void WatchListIsTheUsersFunds()
    {
        using DataLib db = Host.Open();
        DataSet ds = new WatchList(db).ProcessReportDataEx(Host.Parameters("UserID=1"), "GetFundWatchList");
        Assert.Equal("1,7,3", Host.Column(ds.Tables["fundWatchListTable"]));
    }

    [Fact]
    public void WatchListDetailGivesTheReturnsOfTheReturnType()
    {
        using DataLib db = Host.Open();
        DataTable table = new WatchListDetail(db).ProcessReportDataEx(Host.Parameters("UserID=2;ReturnType=Annualised"), "GetFundWatchList").Tables["fundWatchListTable"];
        Assert.Equal("2,6", Host.Column(table));
        Assert.Equal("14.20,20.50", Host.Column(table, "Return3Y"));
    }
}
