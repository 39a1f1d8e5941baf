-- Adds a pay order of @UserId under the user's agent: 0 done, 1 when @UserId is no game user.
SELECT CASE WHEN EXISTS (SELECT 1 FROM TUsers WHERE UserID = @UserId) THEN 0 ELSE 1 END AS [RETURN];
INSERT INTO PayOrder (OrderId, OrderNo, UserId, OrderStatus, PayAmount, SubmitRemark, ThreeOrderNo, OrderType, GameAmount, ProxyId)
SELECT IFNULL(MAX(OrderId), 0) + 1, @OrderNo, @UserId, @OrderStatus, @PayAmount, @SubmitRemark, @ThreeOrderNo, @OrderType, @GameAmount,
    (SELECT ParentUserId FROM TUsers WHERE UserID = @UserId) FROM PayOrder HAVING EXISTS (SELECT 1 FROM TUsers WHERE UserID = @UserId);
