SELECT DTTypeGroup_Id, DTTypeGroupName, IsDefault, LocalizationKey, LossType FROM DTTypeGroup ORDER BY DTTypeGroup_Id;
