-- Renames level @F_ID when agent @F_ProxyId created it.
UPDATE ProxyLevel SET F_ProxyLevelName = @F_ProxyLevelName WHERE F_ID = @F_ID AND F_ProxyId = @F_ProxyId;
