-- SQL Server stand-in: the body of the scalar function fnAx_Std_GetAlternativeOrientationType (its arguments are @p1, @p2, ...), run on SQLite.
SELECT AlternativeOrientation FROM ReportDefinition WHERE RepId = @p1
