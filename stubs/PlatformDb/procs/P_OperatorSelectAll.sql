-- The operators of agent @ProxyId, in the order they were added.
SELECT OperatorId, ProxyId, Account, Password, OperatePassword, QQ, WeChat, RegDate, Authority, IsEnabled, QuotaScore FROM Operator WHERE ProxyId = @ProxyId ORDER BY OperatorId;
