-- SQL Server stand-in: the body of the scalar function fn_GetProductionColorMacro (its arguments are @p1, @p2, ...), run on SQLite.
SELECT Color FROM ColorMacro WHERE Macro = 'fn_GetProductionColorMacro' AND SeriesIndex = @p1 LIMIT 1
