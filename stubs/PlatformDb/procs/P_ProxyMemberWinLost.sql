-- What each game user of @proxyId (or of sub-agent @searchProxyId) won or lost between the dates given (@searchType 1 winners, 2 losers, else all), numbered @startIndex to @endIndex; with @doCount 1, one row whose first cell is their count.
WITH w AS (SELECT ROW_NUMBER() OVER (ORDER BY SUM(r.Score) DESC, u.UserID) AS RowNumber, u.UserID, u.UserName, SUM(r.Score) AS WinLostScore
    FROM TUsers u JOIN RecordGameScore r ON r.UserID = u.UserID JOIN ProxyInfo p ON p.ProxyId = u.ParentUserId
    WHERE u.ParentUserId = CASE WHEN @searchProxyId > 0 THEN @searchProxyId ELSE @proxyId END AND (IFNULL(@proxyAccount, '') = '' OR p.F_Account = @proxyAccount)
    AND (@startDate IS NULL OR r.InsertTime >= @startDate) AND (@endDate IS NULL OR r.InsertTime <= @endDate)
    GROUP BY u.UserID, u.UserName HAVING @searchType NOT IN (1, 2) OR (@searchType = 1 AND SUM(r.Score) > 0) OR (@searchType = 2 AND SUM(r.Score) < 0))
SELECT * FROM w WHERE @doCount <> 1 AND RowNumber BETWEEN @startIndex AND @endIndex
UNION ALL
SELECT COUNT(*), NULL, NULL, NULL FROM w HAVING @doCount = 1;
