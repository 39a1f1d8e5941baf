-- Unlocks the machine of game user @UserID of agent @ProxyID: 0 done, 1 when the agent has no such user.
SELECT CASE WHEN EXISTS (SELECT 1 FROM TUsers WHERE UserID = @UserID AND ParentUserId = @ProxyID) THEN 0 ELSE 1 END AS [RETURN];
UPDATE TUsers SET MachineLocked = 0 WHERE UserID = @UserID AND ParentUserId = @ProxyID;
