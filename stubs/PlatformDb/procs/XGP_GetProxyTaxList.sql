-- The tax of each game user of agent @ProxyID, numbered @startIndex to @endIndex; with @DoCount 1, one row whose first cell is their count.
SELECT * FROM (SELECT ROW_NUMBER() OVER (ORDER BY u.UserID) AS RowNumber, u.UserID, u.UserName, IFNULL(SUM(t.TaxScore), 0) AS TaxScore
    FROM TUsers u LEFT JOIN RecordUserTax t ON t.UserID = u.UserID WHERE u.ParentUserId = @ProxyID GROUP BY u.UserID, u.UserName)
WHERE @DoCount <> 1 AND RowNumber BETWEEN @startIndex AND @endIndex
UNION ALL
SELECT COUNT(*), NULL, NULL, NULL FROM TUsers WHERE ParentUserId = @ProxyID HAVING @DoCount = 1;
