-- Freezes (@F_Operate 1) or unfreezes (0) agent @F_SubProxyID, a sub-agent of @blockProxy or that agent itself: 0 done, 1 otherwise.
SELECT CASE WHEN EXISTS (SELECT 1 FROM ProxyInfo WHERE ProxyId = @F_SubProxyID AND (F_BelongsAgent = @blockProxy OR ProxyId = @blockProxy)) THEN 0 ELSE 1 END AS [RETURN];
UPDATE ProxyInfo SET F_FreezeState = @F_Operate WHERE ProxyId = @F_SubProxyID AND (F_BelongsAgent = @blockProxy OR ProxyId = @blockProxy);
