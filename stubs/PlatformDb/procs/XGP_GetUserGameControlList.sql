-- The game controls set by @Sender (of user @UserID when above 0), numbered @startIndex to @endIndex; with @DoCount 1, one row whose first cell is their count.
SELECT * FROM (SELECT ROW_NUMBER() OVER (ORDER BY c.UserID) AS RowNumber, c.UserID, u.UserName, c.ControlValue, c.GameID, c.RoomID, c.UpdateTime FROM UserGameControl c LEFT JOIN TUsers u ON u.UserID = c.UserID
    WHERE c.Sender = @Sender AND (@UserID <= 0 OR c.UserID = @UserID))
WHERE @DoCount <> 1 AND RowNumber BETWEEN @startIndex AND @endIndex
UNION ALL
SELECT COUNT(*), NULL, NULL, NULL, NULL, NULL, NULL FROM UserGameControl WHERE Sender = @Sender AND (@UserID <= 0 OR UserID = @UserID) HAVING @DoCount = 1;
