SELECT Order_ID, Order_No, ProductNo FROM Orders WHERE Order_ID IN (SELECT value FROM Split(@strOrderIds, ',')) ORDER BY Order_ID;
