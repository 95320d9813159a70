-- SQL Server stand-in: the body of the stored procedure spAX_Std_GetColorMacroDTTypeGrouped, run on SQLite.
-- The report run's colours of this call (Macro), the first @topN of them when @topN is above 0.
SELECT SeriesIndex, Name, Color FROM ColorMacro WHERE Client_Id = @client_id AND Macro = 'spAX_Std_GetColorMacroDTTypeGrouped'
ORDER BY SeriesIndex LIMIT CASE WHEN @topN > 0 THEN @topN ELSE -1 END;
