DELETE FROM ReportCustomField WHERE CustomRepId = @CustomRepId;
