-- Moves @TradeScore of @UserID from the game score into the bank and records it (trade type 1); returns the score row, 0, or 1 with a text when the user has no score row.
INSERT INTO RecordInsure (SourceUserID, SourceGold, SourceBank, TargetUserID, TargetGold, TargetBank, SwapScore, TradeType, ClientIP, CollectNote)
SELECT UserID, Score, InsureScore, UserID, Score - @TradeScore, InsureScore + @TradeScore, @TradeScore, 1, @ClientIP, @Note FROM GameScoreInfo WHERE UserID = @UserID;
SELECT CASE WHEN changes() > 0 THEN 0 ELSE 1 END AS [RETURN], CASE WHEN changes() > 0 THEN '' ELSE '用户不存在' END AS ErrorDescribe;
UPDATE GameScoreInfo SET Score = Score - @TradeScore, InsureScore = InsureScore + @TradeScore WHERE UserID = @UserID;
SELECT * FROM GameScoreInfo WHERE UserID = @UserID;
