-- SQL Server stand-in: the body of the stored procedure spAx_Std_GetPrinters, run on SQLite.
SELECT Printer_Id, Name FROM Printer ORDER BY Name;
