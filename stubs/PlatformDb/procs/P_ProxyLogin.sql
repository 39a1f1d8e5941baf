-- Logs agent @F_Account in with @F_Password: its row and 0, or 1 for a wrong account or password.
UPDATE ProxyInfo SET F_IsOnLine = 1, F_LastOnLine = datetime('now', 'localtime'), F_LoginIP = @F_LoginIP WHERE F_Account = @F_Account AND F_Password = @F_Password;
SELECT CASE WHEN changes() > 0 THEN 0 ELSE 1 END AS [RETURN];
SELECT ProxyId, F_ProxyId, F_BelongsAgent, F_Account, F_Password, F_BankPassword, F_Name, F_Phone, F_qq, F_ProxyLevel, F_Score, F_AssignProportion, F_AllTax, F_TmpTax, F_TotalUpScore, F_TotalDownScore, F_FreezeState, F_RegisterDate, F_IsOnLine, F_AllowCreate, Members, ActiveMembers, F_ProfitProportion FROM ProxyInfo WHERE F_Account = @F_Account AND F_Password = @F_Password;
