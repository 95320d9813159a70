-- SQL Server stand-in: the body of the stored procedure spAx_Std_EntityLocalizationGet, run on SQLite.
SELECT Entity_Id, Name FROM EntityLocalization WHERE TypeId = @TypeId AND Language = @Language;
