SELECT Printer_Id, Name FROM Printer ORDER BY Name;
