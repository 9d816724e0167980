DELETE FROM [Sync_CitationReference] WHERE [CitationId] NOT IN (SELECT [ID] FROM [Source]) OR [PersonId] NOT IN (SELECT [ID] FROM [Person]);
