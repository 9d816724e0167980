UPDATE [Note] SET [NoteText] = '' WHERE [NoteText] IS NULL;
