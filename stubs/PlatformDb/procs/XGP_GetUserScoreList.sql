-- The score changes of game user @UserID (of operation @Operate when above 0), numbered @startIndex to @endIndex; with @DoCount 1, one row whose first cell is their count.
SELECT * FROM (SELECT ROW_NUMBER() OVER (ORDER BY CollectDate DESC, ID DESC) AS RowNumber, UserID, ProxyID, Operate, ChangeScore, CollectDate FROM RecordUserScore
    WHERE UserID = @UserID AND (@Operate <= 0 OR Operate = @Operate))
WHERE @DoCount <> 1 AND RowNumber BETWEEN @startIndex AND @endIndex
UNION ALL
SELECT COUNT(*), NULL, NULL, NULL, NULL, NULL FROM RecordUserScore WHERE UserID = @UserID AND (@Operate <= 0 OR Operate = @Operate) HAVING @DoCount = 1;
