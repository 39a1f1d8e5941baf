-- Adds a pay order of @UserId under the user's agent; returns 0.
INSERT INTO PayOrder (OrderId, OrderNo, UserId, OrderStatus, PayAmount, SubmitRemark, ThreeOrderNo, OrderType, GameAmount, ProxyId)
SELECT IFNULL(MAX(OrderId), 0) + 1, @OrderNo, @UserId, @OrderStatus, @PayAmount, @SubmitRemark, @ThreeOrderNo, @OrderType, @GameAmount,
    IFNULL((SELECT ParentUserId FROM TUsers WHERE UserID = @UserId), 0) FROM PayOrder;
SELECT 0 AS [RETURN];
