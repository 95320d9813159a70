-- SQL Server stand-in: the body of the stored procedure spAX_Cust_GetColorMacroForOEEAndAvailabilitySELBETIX, run on SQLite.
-- The report run's colours of this call (Macro).
SELECT SeriesIndex, Name, Color FROM ColorMacro WHERE Client_Id = @client_id AND Macro = 'spAX_Cust_GetColorMacroForOEEAndAvailabilitySELBETIX' ORDER BY SeriesIndex;
