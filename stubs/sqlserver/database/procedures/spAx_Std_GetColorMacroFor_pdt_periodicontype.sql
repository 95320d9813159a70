-- SQL Server stand-in: the body of the stored procedure spAx_Std_GetColorMacroFor_pdt_periodicontype, run on SQLite.
-- The report run's colours of this call (Macro).
SELECT SeriesIndex, Name, Color FROM ColorMacro WHERE Client_Id = @client_id AND Macro = 'spAx_Std_GetColorMacroFor_pdt_periodicontype' ORDER BY SeriesIndex;
