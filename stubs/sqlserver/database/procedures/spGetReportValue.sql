SELECT Value FROM ReportValue WHERE RepId = @RepId AND Section = @Section AND ParamName = @ParamName;
