SELECT (SELECT Name FROM Company LIMIT 1) AS CompanyName;
