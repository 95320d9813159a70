-- SQL Server stand-in: the body of the scalar function fn_GetRSClientId (its arguments are @p1, @p2, ...), run on SQLite.
SELECT COALESCE((SELECT Client_Id FROM RS_ClientId), 0)
