-- Adds an operator; @OperatorId gets its id.
INSERT INTO Operator (ProxyId, Account, Password, OperatePassword, QQ, WeChat, RegDate, QuotaScore, Authority, IsEnabled, LastIP)
VALUES (@ProxyId, @Account, @Password, @OperatePassword, @QQ, @WeChat, @RegDate, @QuotaScore, @Authority, @IsEnabled, @LastIP);
SELECT last_insert_rowid() AS OperatorId;
