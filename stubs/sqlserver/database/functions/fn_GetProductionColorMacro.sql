SELECT Color FROM ColorMacro WHERE Macro = 'fn_GetProductionColorMacro' AND SeriesIndex = @p1 LIMIT 1
