-- SQL Server stand-in: the body of the stored procedure spAX_Std_UpdateADGroups, run on SQLite.
-- @Details rows: user group id, AD group GUID, AD group name. They replace the mapping.
DELETE FROM ADGroupMapping;
INSERT INTO ADGroupMapping (UserGroup_Id, ADGroupGUID, ADGroupName)
SELECT json_extract(value, '$[0]'), json_extract(value, '$[1]'), json_extract(value, '$[2]') FROM json_each(@Details);
