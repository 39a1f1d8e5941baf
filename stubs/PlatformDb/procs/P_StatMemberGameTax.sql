-- The tax of the game users of agent @F_BelongsAgent (of user @F_ProxyId when given) between the dates given, one row a record, or a user with @F_IsSummary, numbered @startIndex to @endIndex; with @doCount 1, one row whose first cell is their count.
WITH s AS (SELECT ROW_NUMBER() OVER (ORDER BY u.UserID, MAX(t.CollectDate)) AS RowNumber, u.UserID, u.UserName, SUM(t.TaxScore) AS TaxScore, MAX(t.CollectDate) AS CollectDate
    FROM RecordUserTax t JOIN TUsers u ON u.UserID = t.UserID
    WHERE u.ParentUserId = @F_BelongsAgent AND (@F_ProxyId IS NULL OR u.UserID = @F_ProxyId) AND (@F_StartTime IS NULL OR t.CollectDate >= @F_StartTime) AND (@F_EndTime IS NULL OR t.CollectDate <= @F_EndTime)
    GROUP BY u.UserID, u.UserName, CASE WHEN @F_IsSummary THEN 0 ELSE t.ID END)
SELECT * FROM s WHERE @doCount <> 1 AND RowNumber BETWEEN @startIndex AND @endIndex
UNION ALL
SELECT COUNT(*), NULL, NULL, NULL, NULL FROM s HAVING @doCount = 1;
