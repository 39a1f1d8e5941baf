-- Writes agent @F_ProxyId (its bank password only when given): 0 done, 1 when there is no such agent.
SELECT CASE WHEN EXISTS (SELECT 1 FROM ProxyInfo WHERE ProxyId = @F_ProxyId) THEN 0 ELSE 1 END AS [RETURN];
UPDATE ProxyInfo SET F_Password = @F_Password, F_BankPassword = IFNULL(@F_BankPassword, F_BankPassword), F_Name = @F_Name, F_Phone = @F_Phone, F_qq = @F_qq,
    F_AssignProportion = @F_AssignProportion, F_LoginIP = @F_LoginIP, F_AllowCreate = @F_AllowCreate, F_ProfitProportion = @F_ProfitProportion
WHERE ProxyId = @F_ProxyId;
