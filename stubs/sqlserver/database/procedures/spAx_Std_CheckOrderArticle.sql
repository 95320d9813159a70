-- SQL Server stand-in: the body of the stored procedure spAx_Std_CheckOrderArticle, run on SQLite.
-- The orders of @OrdersSelection (all without it) that make an article of @ArticleSelection (any without it).
SELECT Order_ID, Order_No, ProductNo FROM Orders
WHERE (@OrdersSelection IS NULL OR Order_ID IN (SELECT value FROM Split(@OrdersSelection, ',')))
  AND (@ArticleSelection IS NULL OR ProductNo IN (SELECT value FROM Split(@ArticleSelection, ',')))
ORDER BY Order_ID;
