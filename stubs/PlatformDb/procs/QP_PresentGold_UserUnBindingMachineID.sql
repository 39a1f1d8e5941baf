-- Unbinds @UserID from machine @BindMachineID: '0' done, '2' for a wrong password, '1' when the machine is not the bound one.
SELECT CASE WHEN NOT EXISTS (SELECT 1 FROM AccountsInfo WHERE UserID = @UserID AND LogonPass = @Password) THEN '2'
    WHEN NOT EXISTS (SELECT 1 FROM AccountsInfo WHERE UserID = @UserID AND MachineID = @BindMachineID) THEN '1' ELSE '0' END AS ErrorDescribe;
UPDATE AccountsInfo SET MoorMachine = 0 WHERE UserID = @UserID AND LogonPass = @Password AND MachineID = @BindMachineID;
