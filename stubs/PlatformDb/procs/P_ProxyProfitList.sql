-- The tax each direct sub-agent of @proxyId (or agent @searchProxyId, account @proxyAccount) earned from its game users between the dates given, numbered @startIndex to @endIndex; with @doCount 1, one row whose first cell is their count.
WITH r AS (SELECT ROW_NUMBER() OVER (ORDER BY p.ProxyId) AS RowNumber, p.ProxyId, p.F_Account, IFNULL(SUM(t.TaxScore), 0) AS Profit
    FROM ProxyInfo p LEFT JOIN TUsers u ON u.ParentUserId = p.ProxyId LEFT JOIN RecordUserTax t ON t.UserID = u.UserID AND (@startDate IS NULL OR t.CollectDate >= @startDate) AND (@endDate IS NULL OR t.CollectDate <= @endDate)
    WHERE p.F_BelongsAgent = @proxyId AND (@searchProxyId <= 0 OR p.ProxyId = @searchProxyId) AND (IFNULL(@proxyAccount, '') = '' OR p.F_Account = @proxyAccount) GROUP BY p.ProxyId, p.F_Account)
SELECT * FROM r WHERE @doCount <> 1 AND RowNumber BETWEEN @startIndex AND @endIndex
UNION ALL
SELECT COUNT(*), NULL, NULL, NULL FROM r HAVING @doCount = 1;
