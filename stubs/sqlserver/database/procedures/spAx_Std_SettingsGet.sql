SELECT Subject, Value FROM Settings;
