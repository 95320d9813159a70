-- SQL Server stand-in: the body of the stored procedure spAx_Cust_SetOrdersVerifiedByLotNumber, run on SQLite.
INSERT OR REPLACE INTO OrderLot (Order_ID, LotNumber, Verified, VerifiedBy, Remark)
VALUES (@Order_id, @LotNumber, @Verified, @VerifiedBy, @Remark);
