SELECT Entity_Id, Name FROM EntityLocalization WHERE TypeId = @TypeId AND Language = @Language;
