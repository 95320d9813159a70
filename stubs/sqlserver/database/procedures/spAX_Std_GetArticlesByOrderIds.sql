SELECT DISTINCT ProductNo, ProductName FROM Orders WHERE Order_ID IN (SELECT value FROM Split(@OrderIds, ',')) ORDER BY ProductNo;
