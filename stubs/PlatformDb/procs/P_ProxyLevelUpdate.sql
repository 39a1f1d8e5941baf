UPDATE ProxyLevel SET F_ProxyLevelName = @F_ProxyLevelName WHERE F_ID = @F_ID;
