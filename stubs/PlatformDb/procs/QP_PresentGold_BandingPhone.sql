-- Binds @Mobile to @UserID when @Code was sent to it: 0 done, 2 (code not valid) otherwise.
SELECT CASE WHEN EXISTS (SELECT 1 FROM CheckCode WHERE UserId = @UserID AND Mobile = @Mobile AND Code = @Code AND Type = @Type AND isOK = 1) THEN 0 ELSE 2 END AS [RETURN];
UPDATE AccountsInfo SET SafeMobile = @Mobile WHERE UserID = @UserID AND EXISTS (SELECT 1 FROM CheckCode WHERE UserId = @UserID AND Mobile = @Mobile AND Code = @Code AND Type = @Type AND isOK = 1);
