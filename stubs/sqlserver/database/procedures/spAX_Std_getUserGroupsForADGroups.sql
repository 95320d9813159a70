-- SQL Server stand-in: the body of the stored procedure spAX_Std_getUserGroupsForADGroups, run on SQLite.
-- The user groups of the AD groups whose GUIDs @GUIDs lists (separated by ';'); the whole mapping without it.
SELECT UserGroup_Id, ADGroupGUID, ADGroupName FROM ADGroupMapping
WHERE @GUIDs IS NULL OR ADGroupGUID IN (SELECT value FROM Split(@GUIDs, ';'))
ORDER BY UserGroup_Id, ADGroupGUID;
