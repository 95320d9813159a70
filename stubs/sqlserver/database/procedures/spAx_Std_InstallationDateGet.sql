SELECT BeginTime FROM Installation ORDER BY BeginTime LIMIT 1;
