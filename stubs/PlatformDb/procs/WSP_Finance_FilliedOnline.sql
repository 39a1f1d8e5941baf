-- Credits a paid order (PayStatus 2) not yet filled to its account's game score.
SELECT CASE WHEN EXISTS (SELECT 1 FROM OnLineOrder WHERE OrderID = @OrdersID AND PayStatus = 2 AND FilledDate IS NULL) THEN '充值成功' ELSE '订单不存在或已充值' END AS strErrorDescribe;
UPDATE GameScoreInfo SET Score = Score + (SELECT OrderAmount FROM OnLineOrder WHERE OrderID = @OrdersID)
WHERE UserID = (SELECT UserID FROM OnLineOrder WHERE OrderID = @OrdersID AND PayStatus = 2 AND FilledDate IS NULL);
UPDATE OnLineOrder SET FilledDate = datetime('now', 'localtime') WHERE OrderID = @OrdersID AND PayStatus = 2 AND FilledDate IS NULL;
