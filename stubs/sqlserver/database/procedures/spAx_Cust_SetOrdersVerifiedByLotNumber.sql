INSERT OR REPLACE INTO OrderLot (Order_ID, LotNumber, Verified, VerifiedBy, Remark)
VALUES (@Order_id, @LotNumber, @Verified, @VerifiedBy, @Remark);
