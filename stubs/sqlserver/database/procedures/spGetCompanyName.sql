-- SQL Server stand-in: the body of the stored procedure spGetCompanyName, run on SQLite.
SELECT (SELECT Name FROM Company LIMIT 1) AS CompanyName;
