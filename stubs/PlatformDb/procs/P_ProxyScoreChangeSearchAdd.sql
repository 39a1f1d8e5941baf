-- The score changes of agent @F_ProxyId that added to its score, numbered @startIndex to @endIndex; with @doCount 1, one row whose first cell is their count.
WITH r AS (SELECT ROW_NUMBER() OVER (ORDER BY F_CreateTime DESC, ID DESC) AS RowNumber, F_ProxyId, F_SonId, F_ChangeScore, F_Type, F_Operate, F_CreateTime FROM Stat_ScoreChange WHERE F_ProxyId = @F_ProxyId AND F_ChangeScore > 0)
SELECT * FROM r WHERE @doCount <> 1 AND RowNumber BETWEEN @startIndex AND @endIndex
UNION ALL
SELECT COUNT(*), NULL, NULL, NULL, NULL, NULL, NULL FROM r HAVING @doCount = 1;
