-- Operator @OperatorId.
SELECT OperatorId, ProxyId, Account, Password, OperatePassword, QQ, WeChat, RegDate, Authority, IsEnabled, QuotaScore FROM Operator WHERE OperatorId = @OperatorId;
