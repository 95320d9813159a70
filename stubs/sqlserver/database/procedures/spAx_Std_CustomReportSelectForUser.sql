-- SQL Server stand-in: the body of the stored procedure spAx_Std_CustomReportSelectForUser, run on SQLite.
-- The one @reportId, or the user's own reports and the shared ones of the user's @departments; then their rules.
CREATE TEMP TABLE IF NOT EXISTS SelectedReport (CustomReport_Id INT);
DELETE FROM SelectedReport;
INSERT INTO SelectedReport
SELECT CustomReport_Id FROM CustomReport c
WHERE (@reportId IS NOT NULL AND c.CustomReport_Id = @reportId)
   OR (@reportId IS NULL AND (c.User_Id = @UserId OR c.CreatedByUser_Id = @UserId
       OR (c.AccessLevel = 1 AND (c.Departments IS NULL OR c.Departments = ''
           OR EXISTS (SELECT 1 FROM Split(@departments, ',') d WHERE ',' || c.Departments || ',' LIKE '%,' || d.value || ',%')))));

SELECT c.* FROM CustomReport c WHERE c.CustomReport_Id IN (SELECT CustomReport_Id FROM SelectedReport) ORDER BY c.CustomReport_Id;
SELECT r.* FROM ScheduleRule r WHERE r.CustomReportId IN (SELECT CustomReport_Id FROM SelectedReport) ORDER BY r.ScheduleId;
