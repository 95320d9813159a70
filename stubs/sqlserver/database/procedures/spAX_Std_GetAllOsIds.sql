SELECT OperatorStation_Id AS Id FROM OperatorStation ORDER BY OperatorStation_Id;
