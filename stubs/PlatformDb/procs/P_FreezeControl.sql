-- Freezes (@F_Operate 1) or unfreezes (0) agent @blockProxy, and its sub-agents too when @F_SubProxyID is -1: 0 done, 1 for an unknown agent.
SELECT CASE WHEN EXISTS (SELECT 1 FROM ProxyInfo WHERE ProxyId = @blockProxy) THEN 0 ELSE 1 END AS [RETURN];
UPDATE ProxyInfo SET F_FreezeState = @F_Operate WHERE ProxyId = @blockProxy OR (@F_SubProxyID = -1 AND F_BelongsAgent = @blockProxy);
