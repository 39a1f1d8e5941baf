-- Writes the game user @UserId of agent @ProxyId (moved to @NewProxyId when above 0): 0 done, 1 when the agent has no such user.
SELECT CASE WHEN EXISTS (SELECT 1 FROM TUsers WHERE UserID = @UserId AND ParentUserId = @ProxyId) THEN 0 ELSE 1 END AS [RETURN];
UPDATE Web_Members SET belongsAgent = @NewProxyId WHERE UserID = @UserId AND @NewProxyId > 0 AND EXISTS (SELECT 1 FROM TUsers WHERE UserID = @UserId AND ParentUserId = @ProxyId);
UPDATE TUsers SET Password = IFNULL(NULLIF(@Password, ''), Password), BankPassword = IFNULL(NULLIF(@BankPassword, ''), BankPassword), RealName = @RealName, Phone = @Phone, QQ = @QQ,
    ParentUserId = CASE WHEN @NewProxyId > 0 THEN @NewProxyId ELSE ParentUserId END,
    ParentAccount = CASE WHEN @NewProxyId > 0 THEN (SELECT F_Account FROM ProxyInfo WHERE ProxyId = @NewProxyId) ELSE ParentAccount END
WHERE UserID = @UserId AND ParentUserId = @ProxyId;
