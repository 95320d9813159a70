-- SQL Server stand-in: the body of the stored procedure spGetColorMacroPDT, run on SQLite.
-- The report run's colours of this call (Macro).
SELECT SeriesIndex, Name, Color FROM ColorMacro WHERE Client_Id = @client_id AND Macro = 'spGetColorMacroPDT' ORDER BY SeriesIndex;
