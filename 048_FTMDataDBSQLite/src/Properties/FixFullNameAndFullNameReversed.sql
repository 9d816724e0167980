UPDATE [Person] SET [FullName] = TRIM_UNICODE([FullName]) WHERE [FullName] <> TRIM_UNICODE([FullName]);
UPDATE [Person] SET [FullNameReversed] = TRIM_UNICODE([FullNameReversed]) WHERE [FullNameReversed] <> TRIM_UNICODE([FullNameReversed]);
