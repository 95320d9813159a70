-- The report run's colours of this call (Macro).
SELECT SeriesIndex, Name, Color FROM ColorMacro WHERE Client_Id = @client_id AND Macro = 'spAx_Std_ColorMacroGetForPPBillableDto' ORDER BY SeriesIndex;
