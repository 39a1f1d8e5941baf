-- Registers account @Accounts: 0 done, 1 when the account is taken.
SELECT CASE WHEN EXISTS (SELECT 1 FROM AccountsInfo WHERE Accounts = @Accounts) THEN 1 ELSE 0 END AS [RETURN],
    CASE WHEN EXISTS (SELECT 1 FROM AccountsInfo WHERE Accounts = @Accounts) THEN '帐号已存在' ELSE '' END AS ErrorDescribe;
INSERT INTO AccountsInfo (UserID, GameID, Accounts, NickName, LogonPass, InsurePass, Gender, FaceID, Compellation, RegisterIP, MachineID)
SELECT NewId, NewId, @Accounts, @NickName, @LogonPass, @InsurePass, @Gender, @FaceID, @Compellation, @ClientIP, @MachineID FROM (SELECT IFNULL(MAX(UserID), 0) + 1 AS NewId FROM AccountsInfo)
WHERE NOT EXISTS (SELECT 1 FROM AccountsInfo WHERE Accounts = @Accounts);
INSERT INTO AccountsFace (UserID, FaceID) SELECT UserID, FaceID FROM AccountsInfo WHERE Accounts = @Accounts AND UserID NOT IN (SELECT UserID FROM AccountsFace);
INSERT INTO GameScoreInfo (UserID, RegisterIP) SELECT UserID, @ClientIP FROM AccountsInfo WHERE Accounts = @Accounts AND UserID NOT IN (SELECT UserID FROM GameScoreInfo);
