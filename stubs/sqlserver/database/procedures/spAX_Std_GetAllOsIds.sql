-- SQL Server stand-in: the body of the stored procedure spAX_Std_GetAllOsIds, run on SQLite.
SELECT OperatorStation_Id AS Id FROM OperatorStation ORDER BY OperatorStation_Id;
