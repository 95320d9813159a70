-- SQL Server stand-in: the body of the stored procedure spCustomReportSelectForUser, run on SQLite.
SELECT * FROM CustomReport WHERE User_Id = @UserId OR CreatedByUser_Id = @UserId OR AccessLevel = 1 ORDER BY CustomReport_Id;
