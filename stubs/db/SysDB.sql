-- Stand-in for the system database: funds, their returns and NAVs, and the procedures over them.
CREATE TABLE Lookup (
    LookupType VARCHAR(20) NOT NULL,
    LookupID INT NOT NULL,
    LookupDescription VARCHAR(60) NOT NULL,
    PRIMARY KEY (LookupType, LookupID)
);

CREATE TABLE Fund (
    FundID INT PRIMARY KEY,
    FundName VARCHAR(80) NOT NULL,
    AMCID INT NOT NULL,
    CategoryID INT NOT NULL,
    SubCategoryID INT NOT NULL,
    ClassID INT NOT NULL,
    FundManager VARCHAR(60) NOT NULL,
    FundOption VARCHAR(20) NOT NULL,
    IsDirect INT NOT NULL
);

-- IsSIP 1: the return of a monthly SIP over the period.
CREATE TABLE FundReturn (
    FundID INT NOT NULL,
    ReturnType VARCHAR(20) NOT NULL,
    Period VARCHAR(10) NOT NULL,
    IsSIP INT NOT NULL,
    ReturnValue DECIMAL(8, 2) NOT NULL,
    PRIMARY KEY (FundID, ReturnType, Period, IsSIP)
);

CREATE TABLE FundNAV (
    FundID INT NOT NULL,
    NAVDate DATE NOT NULL,
    NAV DECIMAL(10, 4) NOT NULL,
    PRIMARY KEY (FundID, NAVDate)
);

CREATE TABLE FundGroup (
    GroupID INT NOT NULL,
    FundID INT NOT NULL,
    PRIMARY KEY (GroupID, FundID)
);

-- D: direct plans only, R: regular plans only; no row: both.
CREATE TABLE UserFundSetting (
    AppDBName VARCHAR(60) NOT NULL,
    UserID INT NOT NULL,
    DirectOrRegular CHAR(1) NOT NULL,
    PRIMARY KEY (AppDBName, UserID)
);

CREATE VIEW FundView AS
SELECT f.*, a.LookupDescription AS AMC, c.LookupDescription AS Category,
       s.LookupDescription AS SubCategory, k.LookupDescription AS Class
FROM Fund f
JOIN Lookup a ON a.LookupType = 'AMC' AND a.LookupID = f.AMCID
JOIN Lookup c ON c.LookupType = 'Category' AND c.LookupID = f.CategoryID
JOIN Lookup s ON s.LookupType = 'SubCategory' AND s.LookupID = f.SubCategoryID
JOIN Lookup k ON k.LookupType = 'Class' AND k.LookupID = f.ClassID;

CREATE VIEW FundReturnView AS
SELECT v.*, r.ReturnType, r.Period, r.IsSIP, r.ReturnValue
FROM FundView v JOIN FundReturn r ON r.FundID = v.FundID;

INSERT INTO Lookup VALUES
('AMC', 1, 'Alpha Mutual Fund'), ('AMC', 2, 'Beta Mutual Fund'),
('Category', 1, 'Equity'), ('Category', 2, 'Debt'),
('SubCategory', 11, 'Large Cap'), ('SubCategory', 12, 'Mid Cap'), ('SubCategory', 21, 'Liquid'), ('SubCategory', 22, 'Gilt'),
('Class', 1, 'Open Ended'), ('Class', 2, 'Close Ended');

INSERT INTO Fund VALUES
(1, 'Alpha Bluechip Fund - Growth', 1, 1, 11, 1, 'R Mehta', 'Growth', 0),
(2, 'Alpha Bluechip Fund - Direct Growth', 1, 1, 11, 1, 'R Mehta', 'Growth', 1),
(3, 'Alpha Midcap Fund - Growth', 1, 1, 12, 2, 'S Iyer', 'Growth', 0),
(4, 'Beta Largecap Fund - Growth', 2, 1, 11, 1, 'A Khan', 'Growth', 0),
(5, 'Beta Largecap Fund - Dividend', 2, 1, 11, 1, 'A Khan', 'Dividend', 0),
(6, 'Beta Midcap Fund - Direct Growth', 2, 1, 12, 1, 'A Khan', 'Growth', 1),
(7, 'Alpha Liquid Fund - Growth', 1, 2, 21, 1, 'R Mehta', 'Growth', 0),
(8, 'Beta Gilt Fund - Direct Growth', 2, 2, 22, 2, 'P Rao', 'Growth', 1);

INSERT INTO FundReturn VALUES
(1, 'Absolute', '1M', 0, 1.20), (1, 'Absolute', '1Y', 0, 14.50), (1, 'Absolute', '3Y', 0, 45.00),
(1, 'Annualised', '1M', 0, 15.40), (1, 'Annualised', '1Y', 0, 14.50), (1, 'Annualised', '3Y', 0, 13.35),
(2, 'Absolute', '1M', 0, 1.30), (2, 'Absolute', '1Y', 0, 15.60), (2, 'Absolute', '3Y', 0, 49.20),
(2, 'Annualised', '1M', 0, 16.80), (2, 'Annualised', '1Y', 0, 15.60), (2, 'Annualised', '3Y', 0, 14.20),
(3, 'Absolute', '1M', 0, 2.10), (3, 'Absolute', '1Y', 0, 22.30), (3, 'Absolute', '3Y', 0, 70.10),
(3, 'Annualised', '1M', 0, 28.30), (3, 'Annualised', '1Y', 0, 22.30), (3, 'Annualised', '3Y', 0, 19.40),
(4, 'Absolute', '1M', 0, 0.90), (4, 'Absolute', '1Y', 0, 16.10), (4, 'Absolute', '3Y', 0, 40.00),
(4, 'Annualised', '1M', 0, 11.40), (4, 'Annualised', '1Y', 0, 16.10), (4, 'Annualised', '3Y', 0, 12.25),
(5, 'Absolute', '1M', 0, 0.85), (5, 'Absolute', '1Y', 0, 15.90), (5, 'Absolute', '3Y', 0, 39.20),
(5, 'Annualised', '1M', 0, 10.70), (5, 'Annualised', '1Y', 0, 15.90), (5, 'Annualised', '3Y', 0, 12.00),
(6, 'Absolute', '1M', 0, 2.60), (6, 'Absolute', '1Y', 0, 19.80), (6, 'Absolute', '3Y', 0, 75.30),
(6, 'Annualised', '1M', 0, 36.10), (6, 'Annualised', '1Y', 0, 19.80), (6, 'Annualised', '3Y', 0, 20.50),
(7, 'Absolute', '1M', 0, 0.55), (7, 'Absolute', '1Y', 0, 7.10), (7, 'Absolute', '3Y', 0, 22.00),
(7, 'Annualised', '1M', 0, 6.80), (7, 'Annualised', '1Y', 0, 7.10), (7, 'Annualised', '3Y', 0, 6.85),
(8, 'Absolute', '1M', 0, 0.70), (8, 'Absolute', '1Y', 0, 8.40), (8, 'Absolute', '3Y', 0, 24.50),
(8, 'Annualised', '1M', 0, 8.75), (8, 'Annualised', '1Y', 0, 8.40), (8, 'Annualised', '3Y', 0, 7.55),
(1, 'Absolute', '1Y', 1, 8.10), (1, 'Annualised', '1Y', 1, 15.20), (2, 'Absolute', '1Y', 1, 8.70), (2, 'Annualised', '1Y', 1, 16.40),
(3, 'Absolute', '1Y', 1, 11.90), (3, 'Annualised', '1Y', 1, 22.80), (4, 'Absolute', '1Y', 1, 7.60), (4, 'Annualised', '1Y', 1, 14.10),
(5, 'Absolute', '1Y', 1, 7.50), (5, 'Annualised', '1Y', 1, 13.90), (6, 'Absolute', '1Y', 1, 12.40), (6, 'Annualised', '1Y', 1, 23.90),
(7, 'Absolute', '1Y', 1, 3.60), (7, 'Annualised', '1Y', 1, 6.90), (8, 'Absolute', '1Y', 1, 4.10), (8, 'Annualised', '1Y', 1, 7.80);

INSERT INTO FundNAV VALUES
(1, '2026-12-01', 52.1000), (1, '2026-12-04', 52.6000), (1, '2026-12-10', 53.4000), (1, '2026-12-11', 53.9000),
(2, '2026-12-01', 55.0000), (2, '2026-12-04', 55.2000), (2, '2026-12-10', 56.8000), (2, '2026-12-11', 56.5000),
(3, '2026-12-01', 31.2000), (3, '2026-12-04', 30.4000), (3, '2026-12-10', 29.8000), (3, '2026-12-11', 30.9000),
(4, '2026-12-01', 120.5000), (4, '2026-12-04', 121.0000), (4, '2026-12-10', 124.6000), (4, '2026-12-11', 123.2000),
(6, '2026-12-01', 88.0000), (6, '2026-12-04', 86.9000), (6, '2026-12-10', 84.1000), (6, '2026-12-11', 84.6000),
(7, '2026-12-01', 2010.0000), (7, '2026-12-04', 2011.1000), (7, '2026-12-10', 2013.4000), (7, '2026-12-11', 2013.8000);

INSERT INTO FundGroup VALUES (1, 1), (1, 3), (1, 6), (2, 2), (2, 4);

INSERT INTO UserFundSetting VALUES ('AppDB', 1, 'D'), ('AppDB', 2, 'R');

DELIMITER //

CREATE PROCEDURE spFundSubcategoryGet()
BEGIN
    SELECT LookupID, LookupDescription FROM Lookup WHERE LookupType = 'SubCategory' ORDER BY LookupID;
END //

-- Top X funds of the sub-category (-1: all) by the return type and period, for the fund option;
-- a group, an AMC (0 or NULL: all) and direct plans (1: direct only, 0: regular only, NULL: both) filter them.
CREATE PROCEDURE spDashBoardFundPerformanceDetail(p_SubCategoryID INT, p_TopX INT, p_FundReturn VARCHAR(20), p_Period VARCHAR(10),
    p_FundOption VARCHAR(20), p_GroupID INT, p_AMCID INT, p_ShowDirectFunds INT, p_IsMobi VARCHAR(5))
BEGIN
    SELECT FundID, FundName, SubCategory, ReturnValue FROM FundReturnView
    WHERE ReturnType = p_FundReturn AND Period = p_Period AND IsSIP = 0 AND FundOption = p_FundOption
      AND (p_SubCategoryID = -1 OR SubCategoryID = p_SubCategoryID)
      AND (IFNULL(p_GroupID, 0) = 0 OR FundID IN (SELECT FundID FROM FundGroup WHERE GroupID = p_GroupID))
      AND (IFNULL(p_AMCID, 0) = 0 OR AMCID = p_AMCID)
      AND (p_ShowDirectFunds IS NULL OR IsDirect = p_ShowDirectFunds)
    ORDER BY ReturnValue DESC LIMIT p_TopX;
END //

-- The same funds for a non-enterprise user, who sees each fund's AMC.
CREATE PROCEDURE spMelnoRelFundPerformanceDetail(p_SubCategoryID INT, p_TopX INT, p_FundReturn VARCHAR(20), p_Period VARCHAR(10),
    p_FundOption VARCHAR(20), p_GroupID INT, p_AMCID INT, p_ShowDirectFunds INT, p_IsMobi VARCHAR(5))
BEGIN
    SELECT FundID, FundName, AMC, ReturnValue FROM FundReturnView
    WHERE ReturnType = p_FundReturn AND Period = p_Period AND IsSIP = 0 AND FundOption = p_FundOption
      AND (p_SubCategoryID = -1 OR SubCategoryID = p_SubCategoryID)
      AND (IFNULL(p_GroupID, 0) = 0 OR FundID IN (SELECT FundID FROM FundGroup WHERE GroupID = p_GroupID))
      AND (IFNULL(p_AMCID, 0) = 0 OR AMCID = p_AMCID)
      AND (p_ShowDirectFunds IS NULL OR IsDirect = p_ShowDirectFunds)
    ORDER BY ReturnValue DESC LIMIT p_TopX;
END //

-- The user's direct or regular condition in that app database: D, R, or '' for both.
CREATE PROCEDURE spShowDirectFund(p_AppDBName VARCHAR(60), p_UserID INT)
BEGIN
    SELECT IFNULL((SELECT DirectOrRegular FROM UserFundSetting WHERE AppDBName = p_AppDBName AND UserID = p_UserID), '') AS DirectCondition;
END //

-- Top N funds of each class in the sub-category (-1: all).
CREATE PROCEDURE spDashBoardFundPerformanceDetailClassWise(p_SubCategoryID INT, p_TopN INT, p_ReturnType VARCHAR(20), p_Period VARCHAR(10),
    p_FundOption VARCHAR(20), p_DirectCondition VARCHAR(5))
BEGIN
    SELECT FundID, FundName, Class, SubCategory, ReturnValue FROM (
        SELECT v.*, ROW_NUMBER() OVER (PARTITION BY ClassID ORDER BY ReturnValue DESC) AS RankInClass FROM FundReturnView v
        WHERE ReturnType = p_ReturnType AND Period = p_Period AND IsSIP = 0 AND FundOption = p_FundOption
          AND (p_SubCategoryID = -1 OR SubCategoryID = p_SubCategoryID)
          AND (IFNULL(p_DirectCondition, '') = '' OR IsDirect = (p_DirectCondition = 'D'))) t
    WHERE RankInClass <= p_TopN ORDER BY ClassID, RankInClass;
END //

-- Top N funds of each sub-category, of the AMC (NULL: all), fund manager ('': all) and fund category (NULL: all).
CREATE PROCEDURE spDashBoardFundPerformanceDetailSubCateWise(p_TopN INT, p_ReturnType VARCHAR(20), p_Period VARCHAR(10), p_FundOption VARCHAR(20),
    p_AMCID INT, p_FundManager VARCHAR(60), p_DirectCondition VARCHAR(5), p_FundCategory INT)
BEGIN
    SELECT FundID, FundName, SubCategory, ReturnValue FROM (
        SELECT v.*, ROW_NUMBER() OVER (PARTITION BY SubCategoryID ORDER BY ReturnValue DESC) AS RankInSubCategory FROM FundReturnView v
        WHERE ReturnType = p_ReturnType AND Period = p_Period AND IsSIP = 0 AND FundOption = p_FundOption
          AND (p_AMCID IS NULL OR AMCID = p_AMCID)
          AND (IFNULL(p_FundManager, '') = '' OR FundManager = p_FundManager)
          AND (p_FundCategory IS NULL OR CategoryID = p_FundCategory)
          AND (IFNULL(p_DirectCondition, '') = '' OR IsDirect = (p_DirectCondition = 'D'))) t
    WHERE RankInSubCategory <= p_TopN ORDER BY SubCategoryID, RankInSubCategory;
END //

-- N funds of the sub-category (-1: all), sorted by SortBy (FundName, else the return),
-- ascending when SortOrder is 1, else descending; IsSIP 1 takes SIP returns.
-- Source names the caller and changes nothing here.
CREATE PROCEDURE spDashBoardFundPerformanceDetailSubCateWiseNew(p_TopN INT, p_ReturnType VARCHAR(20), p_Period VARCHAR(10), p_FundOption VARCHAR(20),
    p_DirectCondition VARCHAR(5), p_FundSubCategory INT, p_SortBy VARCHAR(30), p_Source VARCHAR(30), p_SortOrder INT, p_IsSIP INT)
BEGIN
    SELECT FundID, FundName, SubCategory, ReturnValue FROM (
        SELECT v.*, IF(p_SortBy = 'FundName', ROW_NUMBER() OVER (ORDER BY FundName), ReturnValue) * IF(p_SortOrder = 1, 1, -1) AS SortKey
        FROM FundReturnView v
        WHERE ReturnType = p_ReturnType AND Period = p_Period AND IsSIP = IFNULL(p_IsSIP, 0) AND FundOption = p_FundOption
          AND (p_FundSubCategory = -1 OR SubCategoryID = p_FundSubCategory)
          AND (IFNULL(p_DirectCondition, '') = '' OR IsDirect = (p_DirectCondition = 'D'))) t
    ORDER BY SortKey LIMIT p_TopN;
END //

CREATE PROCEDURE spDashBoardSIPPerformanceDetailSubCateWiseNew(p_TopN INT, p_ReturnType VARCHAR(20), p_Period VARCHAR(10), p_FundOption VARCHAR(20),
    p_DirectCondition VARCHAR(5), p_FundSubCategory INT, p_SortBy VARCHAR(30))
BEGIN
    CALL spDashBoardFundPerformanceDetailSubCateWiseNew(p_TopN, p_ReturnType, p_Period, p_FundOption, p_DirectCondition, p_FundSubCategory, p_SortBy, '', 0, 1);
END //

-- Top X gainers (G...) or losers (L...) by the change of NAV on the As On Date against the NAV
-- a week (W...) or a day (D...) before.
CREATE PROCEDURE spGetTopGainersLosers(p_AsOnDate DATE, p_TopX INT, p_WeeklyOrDaily VARCHAR(10), p_GainersOrLosers VARCHAR(10))
BEGIN
    DECLARE v_Days INT DEFAULT IF(LEFT(p_WeeklyOrDaily, 1) = 'W', 7, 1);
    DECLARE v_Sign INT DEFAULT IF(LEFT(p_GainersOrLosers, 1) = 'L', -1, 1);
    SELECT FundID, FundName, NAVDate, NAV, PreviousNAV, ChangePercent FROM (
        SELECT f.FundID, f.FundName, cur.NAVDate, cur.NAV, prev.NAV AS PreviousNAV, ROUND((cur.NAV / prev.NAV - 1) * 100, 2) AS ChangePercent
        FROM Fund f
        JOIN FundNAV cur ON cur.FundID = f.FundID
         AND cur.NAVDate = (SELECT MAX(NAVDate) FROM FundNAV WHERE FundID = f.FundID AND NAVDate <= p_AsOnDate)
        JOIN FundNAV prev ON prev.FundID = f.FundID
         AND prev.NAVDate = (SELECT MAX(NAVDate) FROM FundNAV WHERE FundID = f.FundID AND NAVDate <= cur.NAVDate - INTERVAL v_Days DAY)) t
    WHERE ChangePercent * v_Sign > 0
    ORDER BY ChangePercent * v_Sign DESC LIMIT p_TopX;
END //

DELIMITER ;
