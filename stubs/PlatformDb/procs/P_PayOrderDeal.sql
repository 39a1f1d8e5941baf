-- Gives pay order @F_OrderId the status @F_OrderStatus with @F_CancelRemark: 0 done, 1 when there is no such order.
SELECT CASE WHEN EXISTS (SELECT 1 FROM PayOrder WHERE OrderId = @F_OrderId) THEN 0 ELSE 1 END AS [RETURN];
UPDATE PayOrder SET OrderStatus = @F_OrderStatus, CancelRemark = @F_CancelRemark WHERE OrderId = @F_OrderId;
