-- Deletes level @F_ID when agent @F_ProxyId created it.
DELETE FROM ProxyLevel WHERE F_ID = @F_ID AND F_ProxyId = @F_ProxyId;
