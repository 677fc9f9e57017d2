-- Stand-in for the common database: the saved parameters of the fund dashboards.
INSERT INTO DashBoardParameter VALUES
(1, 2, 'Fund Performance Default Subcategory', '-1'),
(1, 2, 'Fund Perfomance Default Period', '1Y'),
(1, 2, 'Top X Performing Funds', '3'),
(1, 2, 'Fund Performance Default FundOption', 'Growth'),
(1, 2, 'Fund Performance Default FundReturn', 'Absolute'),
(2, 2, 'Fund Performance Default Subcategory', '12'),
(2, 2, 'Fund Perfomance Default Period', '3Y'),
(2, 2, 'Top X Performing Funds', '5'),
(2, 2, 'Fund Performance Default FundOption', 'Growth'),
(2, 2, 'Fund Performance Default FundReturn', 'Annualised'),
(1, 3, 'Top X Gainers/Losers', '3'),
(2, 3, 'Top X Gainers/Losers', '5');
