-- SQL Server stand-in: the body of the stored procedure spAX_Std_GetOsList, run on SQLite.
-- The stations of @OS_List, and those of the places in @PP_List and of the departments in @Dep_List.
SELECT OperatorStation_Id AS Id FROM OperatorStation
WHERE OperatorStation_Id IN (SELECT value FROM Split(@OS_List, ','))
   OR OperatorStation_Id IN (SELECT OperatorStation_Id FROM ProdPlace WHERE ProdPlace_Id IN (SELECT value FROM Split(@PP_List, ',')))
   OR Department_Id IN (SELECT value FROM Split(@Dep_List, ','))
ORDER BY OperatorStation_Id;
