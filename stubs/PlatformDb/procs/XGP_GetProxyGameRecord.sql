-- The game records of the users of agent @ProxyID (of sub-agent @SubProxyID, user, name and game when given) between @BeginTime and @EndTime, numbered @startIndex to @endIndex; with @DoCount 1, one row whose first cell is their count.
SELECT * FROM (SELECT ROW_NUMBER() OVER (ORDER BY r.InsertTime DESC, r.ID DESC) AS RowNumber, r.UserID, u.UserName, r.NameID, r.Score, r.Revenue, r.InsertTime
    FROM RecordGameScore r JOIN TUsers u ON u.UserID = r.UserID
    WHERE u.ParentUserId = CASE WHEN @SubProxyID > 0 THEN @SubProxyID ELSE @ProxyID END AND (@UserID <= 0 OR r.UserID = @UserID) AND (IFNULL(@UserName, '') = '' OR u.UserName = @UserName)
    AND (@GameId <= 0 OR r.NameID = @GameId) AND r.InsertTime BETWEEN @BeginTime AND @EndTime)
WHERE @DoCount <> 1 AND RowNumber BETWEEN @startIndex AND @endIndex
UNION ALL
SELECT COUNT(*), NULL, NULL, NULL, NULL, NULL, NULL FROM RecordGameScore r JOIN TUsers u ON u.UserID = r.UserID
WHERE u.ParentUserId = CASE WHEN @SubProxyID > 0 THEN @SubProxyID ELSE @ProxyID END AND (@UserID <= 0 OR r.UserID = @UserID) AND (IFNULL(@UserName, '') = '' OR u.UserName = @UserName)
    AND (@GameId <= 0 OR r.NameID = @GameId) AND r.InsertTime BETWEEN @BeginTime AND @EndTime HAVING @DoCount = 1;
