-- SQL Server stand-in: the body of the stored procedure spAX_Std_GetColorMacroProdPlaces, run on SQLite.
-- The report run's colours of this call (Macro).
SELECT SeriesIndex, Name, Color FROM ColorMacro WHERE Client_Id = @client_id AND Macro = 'spAX_Std_GetColorMacroProdPlaces' ORDER BY SeriesIndex;
