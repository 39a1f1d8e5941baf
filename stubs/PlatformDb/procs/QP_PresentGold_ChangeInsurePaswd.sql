-- '0' changed, '1' when @OldPass is not the bank password of @UserID.
SELECT CASE WHEN EXISTS (SELECT 1 FROM AccountsInfo WHERE UserID = @UserID AND InsurePass = @OldPass) THEN '0' ELSE '1' END AS ErrorDescribe;
UPDATE AccountsInfo SET InsurePass = @NewPass WHERE UserID = @UserID AND InsurePass = @OldPass;
