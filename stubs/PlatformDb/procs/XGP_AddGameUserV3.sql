-- Adds game user @UserName under agent @BelongsAgentId: 0 done, 1 when the name is taken.
SELECT CASE WHEN EXISTS (SELECT 1 FROM TUsers WHERE UserName = @UserName) THEN 1 ELSE 0 END AS [RETURN];
INSERT INTO TUsers (UserID, UserName, Password, BankPassword, ParentUserId, ParentAccount, UserType, RealName, Phone, QQ, Sex, Email, RecommendName, RegisterMachine, LastLogonIP)
SELECT NewId, @UserName, @Password, @Password, @BelongsAgentId, (SELECT F_Account FROM ProxyInfo WHERE ProxyId = @BelongsAgentId), 1, @RealName, @Phone, @QQ, @Sex, @Email, @RecommendName, @RegisterMachine, @IP
FROM (SELECT IFNULL(MAX(UserID), 0) + 1 AS NewId FROM TUsers) WHERE NOT EXISTS (SELECT 1 FROM TUsers WHERE UserName = @UserName);
INSERT INTO Web_Members (UserID, UserName, belongsAgent, allTax, tmpTax, allRebate, totalUpScore, totalDownScore, totalWin, OtherOperator)
SELECT UserID, UserName, ParentUserId, 0, 0, 0, 0, 0, 0, @HandlerUserAccount FROM TUsers WHERE UserName = @UserName AND UserID NOT IN (SELECT UserID FROM Web_Members WHERE UserID IS NOT NULL);
