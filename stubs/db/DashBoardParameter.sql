-- Stand-in for the dashboards' saved parameters, loaded into AppDB and into CommonDB; each holds its own rows.
CREATE TABLE DashBoardParameter (
    UserID INT NOT NULL,
    DashID INT NOT NULL,
    ParameterName VARCHAR(60) NOT NULL,
    ParameterValue VARCHAR(60),
    PRIMARY KEY (UserID, DashID, ParameterName)
);

DELIMITER //
CREATE PROCEDURE spDashBoardParameterGet(p_UserID INT, p_DashID INT)
BEGIN
    SELECT ParameterName, ParameterValue FROM DashBoardParameter
    WHERE UserID = p_UserID AND DashID = p_DashID ORDER BY ParameterName;
END //
DELIMITER ;
