-- Page @CurPage (of @PageSize) of the game records of @UserID in the last @GameTime days, of game @NameID when it is above 0; returns their count.
SELECT * FROM (SELECT ROW_NUMBER() OVER (ORDER BY InsertTime DESC, ID DESC) AS RowNumber, ID, UserID, NameID, Score, Revenue, InsertTime FROM RecordGameScore
    WHERE UserID = @UserID AND (@NameID <= 0 OR NameID = @NameID) AND InsertTime >= datetime('now', 'localtime', '-' || @GameTime || ' days'))
WHERE RowNumber BETWEEN (@CurPage - 1) * @PageSize + 1 AND @CurPage * @PageSize;
SELECT COUNT(*) AS [RETURN] FROM RecordGameScore WHERE UserID = @UserID AND (@NameID <= 0 OR NameID = @NameID) AND InsertTime >= datetime('now', 'localtime', '-' || @GameTime || ' days');
