DELETE FROM CustomReport WHERE CustomReport_Id = @CRId;
