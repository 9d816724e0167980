CREATE TABLE [Deleted] ([ItemID] integer NOT NULL, [TableID] integer NOT NULL, [DeleteDate] datetime NOT NULL DEFAULT (CAST(strftime('%s','{0}') AS integer)));
