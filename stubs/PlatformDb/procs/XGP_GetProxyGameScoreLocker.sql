-- The game users of agent @ProxyId whose score is locked in a game, numbered @StartIndex to @EndIndex; with @DoCount 1, one row whose first cell is their count.
SELECT * FROM (SELECT ROW_NUMBER() OVER (ORDER BY l.EnterTime DESC, l.UserID) AS RowNumber, l.UserID, u.UserName, l.KindID, l.ServerID, l.EnterTime FROM GameScoreLocker l JOIN TUsers u ON u.UserID = l.UserID WHERE u.ParentUserId = @ProxyId)
WHERE @DoCount <> 1 AND RowNumber BETWEEN @StartIndex AND @EndIndex
UNION ALL
SELECT COUNT(*), NULL, NULL, NULL, NULL, NULL FROM GameScoreLocker l JOIN TUsers u ON u.UserID = l.UserID WHERE u.ParentUserId = @ProxyId HAVING @DoCount = 1;
