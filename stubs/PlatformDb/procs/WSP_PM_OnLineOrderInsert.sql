-- Adds an online order for account @Accounts; gives back its order number.
INSERT INTO OnLineOrder (OperUserID, ShareID, UserID, Accounts, OrderID, CardTypeID, CardTotal, OrderAmount, IPAddress)
VALUES (@OperUserID, @ShareID, (SELECT UserID FROM AccountsInfo WHERE Accounts = @Accounts), @Accounts, @OrderID, @CardTypeID, @CardTotal, @OrderAmount, @IPAddress);
SELECT @OrderID AS strErrorDescribe;
