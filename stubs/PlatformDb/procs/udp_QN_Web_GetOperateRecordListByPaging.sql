-- The log rows of @proxyId between @startTime and @endTime (of @operateType when given), numbered @startIndex to @endIndex; with @doCount 1, one row whose first cell is their count.
WITH r AS (SELECT ROW_NUMBER() OVER (ORDER BY operateTime DESC, ID DESC) AS RowNumber, userId, operateType, operateContent, operateIp, beOperatePerson, operateTime
    FROM OperateRecord WHERE userId = @proxyId AND operateTime BETWEEN @startTime AND @endTime AND (IFNULL(@operateType, '') = '' OR operateType = @operateType))
SELECT * FROM r WHERE @doCount <> 1 AND RowNumber BETWEEN @startIndex AND @endIndex
UNION ALL
SELECT COUNT(*), NULL, NULL, NULL, NULL, NULL, NULL FROM r HAVING @doCount = 1;
