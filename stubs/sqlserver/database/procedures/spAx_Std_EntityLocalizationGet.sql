-- SQL Server stand-in: the body of the stored procedure spAx_Std_EntityLocalizationGet, run on SQLite.
SELECT Entity_Id, Name FROM EntityLocalization
WHERE TypeId = @TypeId AND Language = @Language AND (@Entity_Id IS NULL OR Entity_Id = @Entity_Id);
