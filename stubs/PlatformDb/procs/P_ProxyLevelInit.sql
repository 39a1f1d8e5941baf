-- Adds the next agent level, created by @F_ProxyId.
INSERT INTO ProxyLevel (F_ProxyId, F_ProxyLevel, F_ProxyLevelName, F_CreateUser) SELECT @F_ProxyId, IFNULL(MAX(F_ProxyLevel), 0) + 1, 'Level ' || (IFNULL(MAX(F_ProxyLevel), 0) + 1), @F_ProxyId FROM ProxyLevel;
