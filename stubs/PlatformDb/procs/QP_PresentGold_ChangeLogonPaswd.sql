-- '0' changed, '1' when @OldPass is not the logon password of @UserID.
SELECT CASE WHEN EXISTS (SELECT 1 FROM AccountsInfo WHERE UserID = @UserID AND LogonPass = @OldPass) THEN '0' ELSE '1' END AS ErrorDescribe;
UPDATE AccountsInfo SET LogonPass = @NewPass WHERE UserID = @UserID AND LogonPass = @OldPass;
