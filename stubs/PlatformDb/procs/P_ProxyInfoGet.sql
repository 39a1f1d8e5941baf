-- Agent @F_ProxyId and its direct sub-agents.
SELECT F_ProxyId FROM ProxyInfo WHERE ProxyId = @F_ProxyId OR F_BelongsAgent = @F_ProxyId ORDER BY ProxyId;
