-- Binds @UserID to machine @BindMachineID: '0' done, '2' for a wrong password.
SELECT CASE WHEN EXISTS (SELECT 1 FROM AccountsInfo WHERE UserID = @UserID AND LogonPass = @Password) THEN '0' ELSE '2' END AS ErrorDescribe;
UPDATE AccountsInfo SET MoorMachine = 1, MachineID = @BindMachineID WHERE UserID = @UserID AND LogonPass = @Password;
