-- Writes the profile of @UserID when @Password is its logon password: '0' done, '-99' otherwise.
SELECT CASE WHEN EXISTS (SELECT 1 FROM AccountsInfo WHERE UserID = @UserID AND LogonPass = @Password) THEN '0' ELSE '-99' END AS ErrorDescribe;
UPDATE AccountsInfo SET Gender = @Gender, NickName = @NickName, UnderWrite = @UnderWrite, Compellation = @Compellation, QQ = @QQ, MobilePhone = @MobilePhone
WHERE UserID = @UserID AND LogonPass = @Password;
