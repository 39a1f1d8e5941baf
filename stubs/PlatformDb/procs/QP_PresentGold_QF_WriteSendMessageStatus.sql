-- May a code be sent to @Mobile for @UserID: 0 yes, 1 (parameter error) when there is no such user.
SELECT CASE WHEN EXISTS (SELECT 1 FROM AccountsInfo WHERE UserID = @UserID) THEN 0 ELSE 1 END AS [RETURN];
