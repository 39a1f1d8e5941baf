-- Freezes (@Operate 1) or unfreezes (0) game user @UserID of agent @ProxyID: 0 done, 1 when the agent has no such user.
SELECT CASE WHEN EXISTS (SELECT 1 FROM TUsers WHERE UserID = @UserID AND ParentUserId = @ProxyID) THEN 0 ELSE 1 END AS [RETURN];
UPDATE TUsers SET Nullity = @Operate, FreezeType = @Operate, LockDateTime = CASE WHEN @Operate = 1 THEN datetime('now', 'localtime') END WHERE UserID = @UserID AND ParentUserId = @ProxyID;
