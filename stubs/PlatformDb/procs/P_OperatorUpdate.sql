-- Writes the operator's values; returns 0, or 1 when there is no operator @OperatorId.
UPDATE Operator SET ProxyId = @ProxyId, Account = @Account, Password = @Password, OperatePassword = @OperatePassword, QQ = @QQ, WeChat = @WeChat,
    RegDate = @RegDate, QuotaScore = @QuotaScore, Authority = @Authority, IsEnabled = @IsEnabled, LastIP = @LastIP
WHERE OperatorId = @OperatorId;
SELECT CASE WHEN changes() > 0 THEN 0 ELSE 1 END AS [RETURN];
