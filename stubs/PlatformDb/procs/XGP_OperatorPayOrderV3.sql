-- Gives pay order @OrderID the status @OperatorType with @CancelRemark: 0 done, 1 when there is no such order.
SELECT CASE WHEN EXISTS (SELECT 1 FROM PayOrder WHERE OrderId = @OrderID) THEN 0 ELSE 1 END AS [RETURN];
UPDATE PayOrder SET OrderStatus = @OperatorType, CancelRemark = @CancelRemark WHERE OrderId = @OrderID;
