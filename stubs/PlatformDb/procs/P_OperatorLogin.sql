-- The operator of @UserName and @Password joined with its agent; returns 0 when found, 1 for a wrong name or password.
UPDATE Operator SET LastIP = @LastIP WHERE Account = @UserName AND Password = @Password;
SELECT p.ProxyId AS ProxyID, p.F_BelongsAgent AS UpDataID, p.F_Account AS account, p.F_Password AS password, p.F_BankPassword AS BankPassword,
    p.F_Name AS name, p.F_Phone AS phone, p.F_qq AS qq, p.F_ProxyLevel AS ProxyLevel, p.F_Score AS score, p.F_AssignProportion AS assignProportion,
    p.F_AllTax AS AllTax, p.F_TmpTax AS TmpTax, p.F_TotalUpScore AS totalUpScore, p.F_TotalDownScore AS totalDownScore, p.F_FreezeState AS freezeState,
    p.F_RegisterDate AS registerDate, p.F_IsOnLine AS isOnLine, p.F_AllowCreate AS authority, p.Members AS members, p.ActiveMembers AS activeMembers,
    o.OperatorId, o.Account, o.Password, o.OperatePassword, o.IsEnabled, o.QuotaScore
FROM Operator o LEFT JOIN ProxyInfo p ON p.ProxyId = o.ProxyId
WHERE o.Account = @UserName AND o.Password = @Password;
SELECT CASE WHEN changes() > 0 THEN 0 ELSE 1 END AS [RETURN];
