namespace IBM.Data.DB2 { }
