-- Stand-in for the app database: its own business data, and the procedures that the library calls in it.
-- Fund data is read from SysDB.
CREATE TABLE BusinessTransaction (
    TranDate DATE NOT NULL,
    TranType VARCHAR(20) NOT NULL,
    Amount DECIMAL(16, 2) NOT NULL
);

CREATE TABLE CashFlowDue (
    DueDate DATE NOT NULL,
    ClientName VARCHAR(60) NOT NULL,
    Description VARCHAR(80) NOT NULL,
    Amount DECIMAL(16, 2) NOT NULL
);

CREATE TABLE IncentiveCompetition (
    CompetitionID INT PRIMARY KEY,
    Title VARCHAR(80) NOT NULL,
    AMC VARCHAR(60) NOT NULL,
    StartDate DATE NOT NULL,
    EndDate DATE NOT NULL,
    Reward VARCHAR(80) NOT NULL
);

CREATE TABLE NFO (
    NFOID INT PRIMARY KEY,
    SchemeName VARCHAR(80) NOT NULL,
    AMCID INT NOT NULL,
    FundType VARCHAR(20) NOT NULL,
    OpenDate DATE NOT NULL,
    CloseDate DATE NOT NULL,
    IsOpen INT NOT NULL
);

CREATE TABLE WatchList (
    UserID INT NOT NULL,
    FundID INT NOT NULL,
    PRIMARY KEY (UserID, FundID)
);

CREATE TABLE RecommendedFund (
    FundID INT NOT NULL,
    Source VARCHAR(30) NOT NULL,
    PRIMARY KEY (FundID, Source)
);

CREATE TABLE BenchmarkReturn (
    BenchmarkName VARCHAR(60) NOT NULL,
    ReturnType VARCHAR(20) NOT NULL,
    Period VARCHAR(10) NOT NULL,
    ReturnValue DECIMAL(8, 2) NOT NULL
);

INSERT INTO DashBoardParameter VALUES
(1, 1, 'Show Chart Value in Lacs/Crores/Actuals', 'Lacs'),
(1, 1, 'StartDate', '2026-12-01'),
(1, 1, 'EndDate', '2026-12-31'),
(2, 1, 'Show Chart Value in Lacs/Crores/Actuals', 'Crores'),
(2, 1, 'StartDate', '2027-01-01'),
(2, 1, 'EndDate', '2027-01-31');

INSERT INTO BusinessTransaction VALUES
('2026-10-05', 'Purchase', 2500000), ('2026-10-20', 'Purchase', 1500000), ('2026-10-25', 'Redemption', 800000),
('2026-11-03', 'Purchase', 4200000), ('2026-11-18', 'Redemption', 1200000), ('2026-11-28', 'SIP', 350000),
('2026-12-02', 'SIP', 400000);

INSERT INTO CashFlowDue VALUES
('2026-12-05', 'K Sharma', 'Alpha Liquid Fund - SIP instalment', 10000),
('2026-12-15', 'M Das', 'Beta Gilt Fund - STP instalment', 25000),
('2026-12-28', 'K Sharma', 'Alpha Bluechip Fund - SIP instalment', 5000),
('2027-01-05', 'K Sharma', 'Alpha Liquid Fund - SIP instalment', 10000);

INSERT INTO IncentiveCompetition VALUES
(1, 'Year-end SIP drive', 'Alpha Mutual Fund', '2026-11-01', '2026-12-31', 'Trip for two'),
(2, 'New investor contest', 'Beta Mutual Fund', '2026-12-01', '2027-02-28', 'Gold coin');

INSERT INTO NFO VALUES
(1, 'Alpha Flexicap Fund', 1, 'Equity', '2026-12-01', '2026-12-15', 1),
(2, 'Beta Banking ETF', 2, 'Equity', '2026-12-05', '2026-12-19', 1),
(3, 'Alpha Target Maturity Fund', 1, 'Debt', '2026-12-10', '2026-12-24', 1),
(4, 'Beta Small Cap Fund', 2, 'Equity', '2026-12-08', '2026-12-22', 1),
(5, 'Beta Overnight Fund', 2, 'Debt', '2026-11-01', '2026-11-15', 0);

INSERT INTO WatchList VALUES (1, 1), (1, 3), (1, 7), (2, 2), (2, 6);

INSERT INTO RecommendedFund VALUES (2, 'Web'), (3, 'Web'), (4, 'Mobile'), (6, 'Mobile'), (7, 'Web'), (8, 'Mobile');

INSERT INTO BenchmarkReturn VALUES
('Large Cap Index', 'Absolute', '1Y', 14.80), ('Large Cap Index', 'Absolute', '3Y', 42.10),
('Large Cap Index', 'Annualised', '1Y', 14.80), ('Large Cap Index', 'Annualised', '3Y', 12.50),
('Mid Cap Index', 'Absolute', '1Y', 20.40), ('Mid Cap Index', 'Absolute', '3Y', 68.00),
('Mid Cap Index', 'Annualised', '1Y', 20.40), ('Mid Cap Index', 'Annualised', '3Y', 19.00);

DELIMITER //

-- Sums of each kind of business in the current and in the previous date range, in Lacs, Crores or Actuals.
CREATE PROCEDURE spDashBoardBusinessPerformance(p_CurrentStart DATE, p_CurrentEnd DATE, p_PreviousStart DATE, p_PreviousEnd DATE, p_Unit VARCHAR(20))
BEGIN
    DECLARE v_Scale DECIMAL(16, 2) DEFAULT CASE p_Unit WHEN 'Lacs' THEN 100000 WHEN 'Crores' THEN 10000000 ELSE 1 END;
    SELECT TranType,
           ROUND(SUM(IF(TranDate BETWEEN p_CurrentStart AND p_CurrentEnd, Amount, 0)) / v_Scale, 2) AS CurrentValue,
           ROUND(SUM(IF(TranDate BETWEEN p_PreviousStart AND p_PreviousEnd, Amount, 0)) / v_Scale, 2) AS PreviousValue
    FROM BusinessTransaction GROUP BY TranType ORDER BY TranType;
END //

-- Cash flows due between the two dates, given as dd/Mon/yyyy.
CREATE PROCEDURE spGetCashFlowDueData(p_StartDate VARCHAR(12), p_EndDate VARCHAR(12))
BEGIN
    SELECT DueDate, ClientName, Description, Amount FROM CashFlowDue
    WHERE DueDate BETWEEN STR_TO_DATE(p_StartDate, '%d/%b/%Y') AND STR_TO_DATE(p_EndDate, '%d/%b/%Y')
    ORDER BY DueDate;
END //

CREATE PROCEDURE spDashBoardIncentiveCompetitions()
BEGIN
    SELECT CompetitionID, Title, AMC, StartDate, EndDate, Reward FROM IncentiveCompetition ORDER BY EndDate;
END //

-- New fund offers of the AMC (0: all) and fund type ('', 0 or All: all), open ones only when OpenOnly is 1;
-- the dashboard's short view shows the first three to close, the full view all.
CREATE PROCEDURE spDashBoardNFOGet1(p_AMCID INT, p_OpenOnly INT, p_FullView INT, p_FundType VARCHAR(20))
BEGIN
    DECLARE v_Rows INT DEFAULT IF(p_FullView = 1, 1000, 3);
    SELECT NFOID, SchemeName, FundType, OpenDate, CloseDate FROM NFO
    WHERE (p_AMCID = 0 OR AMCID = p_AMCID) AND (p_OpenOnly = 0 OR IsOpen = 1)
      AND (IFNULL(p_FundType, '') IN ('', '0', 'All') OR FundType = p_FundType)
    ORDER BY CloseDate LIMIT v_Rows;
END //

-- Funds whose name holds the keyword and whose manager's name holds FundManager, of the AMCs, categories,
-- sub-categories and classes in the temporary tables that CommonLib.CreateTempTable made (none or empty: all);
-- page PageNumber (from 1) of PageSize rows (0: all), and the count of all that match.
-- TableName is accepted and changes nothing here.
CREATE PROCEDURE spFundMastGet(p_KeyWord VARCHAR(100), p_FundManager VARCHAR(100), p_TableName VARCHAR(60), p_PageNumber INT, p_PageSize INT)
BEGIN
    DECLARE v_Rows INT DEFAULT IF(p_PageSize > 0, p_PageSize, 1000000);
    DECLARE v_Skip INT DEFAULT (GREATEST(p_PageNumber, 1) - 1) * v_Rows;
    CREATE TEMPORARY TABLE IF NOT EXISTS TempAMCTable (IdFld VARCHAR(100));
    CREATE TEMPORARY TABLE IF NOT EXISTS TempCateTable (IdFld VARCHAR(100));
    CREATE TEMPORARY TABLE IF NOT EXISTS TempSubCateTable (IdFld VARCHAR(100));
    CREATE TEMPORARY TABLE IF NOT EXISTS TempClassTable (IdFld VARCHAR(100));
    CREATE TEMPORARY TABLE FundMatch AS
        SELECT FundID, FundName, AMC, Category, SubCategory, Class, FundManager FROM SysDB.FundView
        WHERE FundName LIKE CONCAT('%', p_KeyWord, '%') AND FundManager LIKE CONCAT('%', p_FundManager, '%')
          AND (NOT EXISTS (SELECT 1 FROM TempAMCTable) OR AMCID IN (SELECT IdFld FROM TempAMCTable))
          AND (NOT EXISTS (SELECT 1 FROM TempCateTable) OR CategoryID IN (SELECT IdFld FROM TempCateTable))
          AND (NOT EXISTS (SELECT 1 FROM TempSubCateTable) OR SubCategoryID IN (SELECT IdFld FROM TempSubCateTable))
          AND (NOT EXISTS (SELECT 1 FROM TempClassTable) OR ClassID IN (SELECT IdFld FROM TempClassTable));
    SELECT * FROM FundMatch ORDER BY FundName LIMIT v_Skip, v_Rows;
    SELECT COUNT(*) AS TotalRecords FROM FundMatch;
    DROP TEMPORARY TABLE FundMatch;
END //

CREATE PROCEDURE spDashBoardWatchlist(p_UserID INT)
BEGIN
    SELECT v.FundID, v.FundName, v.AMC, v.SubCategory FROM WatchList w JOIN SysDB.FundView v ON v.FundID = w.FundID
    WHERE w.UserID = p_UserID ORDER BY v.FundName;
END //

-- The user's funds with their returns of the return type for each period.
CREATE PROCEDURE spDashBoardWatchlistDetail(p_UserID INT, p_ReturnType VARCHAR(20))
BEGIN
    SELECT v.FundID, v.FundName, v.SubCategory,
           MAX(IF(r.Period = '1M', r.ReturnValue, NULL)) AS Return1M,
           MAX(IF(r.Period = '1Y', r.ReturnValue, NULL)) AS Return1Y,
           MAX(IF(r.Period = '3Y', r.ReturnValue, NULL)) AS Return3Y
    FROM WatchList w JOIN SysDB.FundView v ON v.FundID = w.FundID
    LEFT JOIN SysDB.FundReturn r ON r.FundID = w.FundID AND r.IsSIP = 0 AND r.ReturnType = p_ReturnType
    WHERE w.UserID = p_UserID GROUP BY v.FundID, v.FundName, v.SubCategory ORDER BY v.FundName;
END //

CREATE PROCEDURE spBenchmarkDataGet(p_ReturnType VARCHAR(20), p_Period VARCHAR(10))
BEGIN
    SELECT BenchmarkName, ReturnValue FROM BenchmarkReturn WHERE ReturnType = p_ReturnType AND Period = p_Period ORDER BY BenchmarkName;
END //

CREATE PROCEDURE spDashBoardFundPerformance(p_SubCategoryID INT, p_Period VARCHAR(10), p_TopX INT, p_FundOption VARCHAR(20), p_FundReturn VARCHAR(20))
BEGIN
    CALL SysDB.spDashBoardFundPerformanceDetail(p_SubCategoryID, p_TopX, p_FundReturn, p_Period, p_FundOption, NULL, NULL, NULL, NULL);
END //

CREATE PROCEDURE spDashBoardFundPerformanceDetail(p_SubCategoryID INT, p_TopX INT, p_FundReturn VARCHAR(20), p_Period VARCHAR(10),
    p_FundOption VARCHAR(20), p_GroupID INT, p_AMCID INT, p_ShowDirectFunds INT, p_IsMobi VARCHAR(5))
BEGIN
    CALL SysDB.spDashBoardFundPerformanceDetail(p_SubCategoryID, p_TopX, p_FundReturn, p_Period, p_FundOption, p_GroupID, p_AMCID, p_ShowDirectFunds, p_IsMobi);
END //

CREATE PROCEDURE spMelnoRelFundPerformanceDetail(p_SubCategoryID INT, p_TopX INT, p_FundReturn VARCHAR(20), p_Period VARCHAR(10),
    p_FundOption VARCHAR(20), p_GroupID INT, p_AMCID INT, p_ShowDirectFunds INT, p_IsMobi VARCHAR(5))
BEGIN
    CALL SysDB.spMelnoRelFundPerformanceDetail(p_SubCategoryID, p_TopX, p_FundReturn, p_Period, p_FundOption, p_GroupID, p_AMCID, p_ShowDirectFunds, p_IsMobi);
END //

CREATE PROCEDURE spDashBoardFundPerformanceDetailSubCateWiseNew(p_TopN INT, p_ReturnType VARCHAR(20), p_Period VARCHAR(10), p_FundOption VARCHAR(20),
    p_DirectCondition VARCHAR(5), p_FundSubCategory INT, p_SortBy VARCHAR(30), p_Source VARCHAR(30), p_SortOrder INT, p_IsSIP INT)
BEGIN
    CALL SysDB.spDashBoardFundPerformanceDetailSubCateWiseNew(p_TopN, p_ReturnType, p_Period, p_FundOption, p_DirectCondition, p_FundSubCategory, p_SortBy, p_Source, p_SortOrder, p_IsSIP);
END //

-- The app's recommended funds. The library calls this with three argument lists:
-- (..., AMCID, FundManager), (..., NULL, '', FundCategory) and (..., FundSubCategory, SortBy, Source[, IsSIP[, FundCategory]]),
-- the last without IsSIP from the SIP calculator, which takes SIP returns.
CREATE PROCEDURE spDashBoardFundPerformanceDetailSubCateWise_Recommended(p_TopN INT, p_ReturnType VARCHAR(20), p_Period VARCHAR(10), p_FundOption VARCHAR(20),
    p_AMCIDOrSubCategory INT, p_FundManagerOrSortBy VARCHAR(60), p_FundCategoryOrSource VARCHAR(30), p_IsSIP VARCHAR(5), p_FundCategory INT)
BEGIN
    DECLARE v_AMCID, v_SubCategory, v_Category INT;
    DECLARE v_FundManager, v_SortBy, v_Source VARCHAR(60) DEFAULT '';
    DECLARE v_SIP INT DEFAULT 0;
    IF p_FundCategoryOrSource IS NULL THEN
        SET v_AMCID = p_AMCIDOrSubCategory, v_FundManager = p_FundManagerOrSortBy;
    ELSEIF p_AMCIDOrSubCategory IS NULL THEN
        SET v_Category = p_FundCategoryOrSource;
    ELSE
        SET v_SubCategory = p_AMCIDOrSubCategory, v_SortBy = p_FundManagerOrSortBy, v_Source = p_FundCategoryOrSource,
            v_Category = p_FundCategory, v_SIP = IFNULL(p_IsSIP, 'True') = 'True';
    END IF;
    SELECT FundID, FundName, SubCategory, ReturnValue FROM (
        SELECT v.*, IF(v_SortBy = 'FundName', ROW_NUMBER() OVER (ORDER BY FundName), -ReturnValue) AS SortKey
        FROM SysDB.FundReturnView v
        WHERE ReturnType = p_ReturnType AND Period = p_Period AND IsSIP = v_SIP AND FundOption = p_FundOption
          AND FundID IN (SELECT FundID FROM RecommendedFund WHERE v_Source = '' OR Source = v_Source)
          AND (v_AMCID IS NULL OR AMCID = v_AMCID) AND (v_FundManager = '' OR FundManager = v_FundManager)
          AND (IFNULL(v_SubCategory, -1) = -1 OR SubCategoryID = v_SubCategory)
          AND (v_Category IS NULL OR CategoryID = v_Category)) t
    ORDER BY SortKey LIMIT p_TopN;
END //

DELIMITER ;
