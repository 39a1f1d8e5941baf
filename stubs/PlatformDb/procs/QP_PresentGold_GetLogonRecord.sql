-- The logons of user @UserID, newest first.
SELECT UserID, ClientIP, MachineID, LogonDate FROM RecordLogon WHERE UserID = @UserID ORDER BY LogonDate DESC, ID DESC;
