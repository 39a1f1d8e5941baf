-- The pay orders from @OrderTime on (any time when null) that match the filters given, numbered @StartIndex to @EndIndex; with @DoCount 1, one row whose first cell is their count.
SELECT OrderId, OrderNo, UserId, OrderStatus, PayAmount, OrderTime, SubmitRemark, CancelRemark, ThreeOrderNo, OrderType, GameAmount, OrderCategory, ProxyId FROM (SELECT ROW_NUMBER() OVER (ORDER BY OrderTime DESC, OrderId DESC) AS RowNumber, * FROM PayOrder
    WHERE (@UserId <= 0 OR UserId = @UserId) AND (@OrderStatus = 99 OR OrderStatus = @OrderStatus) AND (@OrderType = 200 OR OrderType = @OrderType) AND (@ProxyId <= 0 OR ProxyId = @ProxyId) AND (@Category <= 0 OR OrderCategory = @Category) AND (@OrderTime IS NULL OR OrderTime >= @OrderTime))
WHERE @DoCount <> 1 AND RowNumber BETWEEN @StartIndex AND @EndIndex
UNION ALL
SELECT * FROM (SELECT COUNT(*), NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL FROM PayOrder
    WHERE (@UserId <= 0 OR UserId = @UserId) AND (@OrderStatus = 99 OR OrderStatus = @OrderStatus) AND (@OrderType = 200 OR OrderType = @OrderType) AND (@ProxyId <= 0 OR ProxyId = @ProxyId) AND (@Category <= 0 OR OrderCategory = @Category) AND (@OrderTime IS NULL OR OrderTime >= @OrderTime))
WHERE @DoCount = 1;
