UPDATE [Relationship] SET [Person1ID] = NULL WHERE [Person1ID] IS NOT NULL AND [Person1ID] NOT IN (SELECT [ID] FROM [Person]);
UPDATE [Relationship] SET [Person2ID] = NULL WHERE [Person2ID] IS NOT NULL AND [Person2ID] NOT IN (SELECT [ID] FROM [Person]);
