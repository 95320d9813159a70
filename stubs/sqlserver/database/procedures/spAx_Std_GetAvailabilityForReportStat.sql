-- SQL Server stand-in: the body of the stored procedure spAx_Std_GetAvailabilityForReportStat, run on SQLite.
SELECT ProdPlace_Id, ProdPlaceDes, GoalAvailability FROM PDT_Stat WHERE Client_Id = @Client_id GROUP BY ProdPlace_Id ORDER BY ProdPlace_Id;
