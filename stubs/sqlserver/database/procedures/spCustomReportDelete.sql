-- SQL Server stand-in: the body of the stored procedure spCustomReportDelete, run on SQLite.
DELETE FROM CustomReport WHERE CustomReport_Id = @CRId;
