-- Counts and scores of the direct sub-agents and game users of @Proxyid.
SELECT (SELECT COUNT(*) FROM ProxyInfo WHERE F_BelongsAgent = @Proxyid) AS SubProxyCount, (SELECT IFNULL(SUM(F_Score), 0) FROM ProxyInfo WHERE F_BelongsAgent = @Proxyid) AS SubProxyScore,
    (SELECT COUNT(*) FROM TUsers WHERE ParentUserId = @Proxyid) AS MemberCount, (SELECT IFNULL(SUM(GameScore), 0) FROM TUsers WHERE ParentUserId = @Proxyid) AS MemberScore;
