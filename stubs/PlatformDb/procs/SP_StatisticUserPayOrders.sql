-- Count and sums of the pay orders that match the filters given.
SELECT COUNT(*) AS OrderCount, IFNULL(SUM(PayAmount), 0) AS PayAmount, IFNULL(SUM(GameAmount), 0) AS GameAmount FROM PayOrder
WHERE (@UserId <= 0 OR UserId = @UserId) AND (@OrderStatus = 99 OR OrderStatus = @OrderStatus) AND (@OrderType = 200 OR OrderType = @OrderType) AND (@ProxyId <= 0 OR ProxyId = @ProxyId) AND (@Category <= 0 OR OrderCategory = @Category) AND (@StartDate IS NULL OR OrderTime >= @StartDate) AND (@EndDate IS NULL OR OrderTime <= @EndDate);
