-- Adds agent @username under @belongsAgent, one level below it: 0 done, 1 when the account is taken.
SELECT CASE WHEN EXISTS (SELECT 1 FROM ProxyInfo WHERE F_Account = @username) THEN 1 ELSE 0 END AS [RETURN];
INSERT INTO ProxyInfo (F_ProxyParentPath, F_BelongsAgent, F_Account, F_Password, F_BankPassword, F_Name, F_Phone, F_qq, F_Score, F_AssignProportion, F_InitDeposit, F_AllowCreate, F_ProfitProportion, F_RegisterIP, F_ProxyLevel)
SELECT IFNULL((SELECT F_ProxyParentPath FROM ProxyInfo WHERE ProxyId = @belongsAgent), '') || @belongsAgent || ',', @belongsAgent, @username, @password, @password, @name, @phone, @qq, @initialDeposit, @assignProportion, @initialDeposit, @F_AllowCreate, @profitProportion, @ip,
    IFNULL((SELECT F_ProxyLevel FROM ProxyInfo WHERE ProxyId = @belongsAgent), 0) + 1
WHERE NOT EXISTS (SELECT 1 FROM ProxyInfo WHERE F_Account = @username);
