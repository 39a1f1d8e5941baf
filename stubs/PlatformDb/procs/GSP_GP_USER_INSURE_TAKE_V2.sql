-- Moves @TradeScore of @UserID from the bank into the game score and records it (trade type 2); returns the score row, 0, or 1 with a text for a wrong bank password.
INSERT INTO RecordInsure (SourceUserID, SourceGold, SourceBank, TargetUserID, TargetGold, TargetBank, SwapScore, TradeType, ClientIP, CollectNote)
SELECT g.UserID, g.Score, g.InsureScore, g.UserID, g.Score + @TradeScore, g.InsureScore - @TradeScore, @TradeScore, 2, @ClientIP, @Note
FROM GameScoreInfo g JOIN AccountsInfo a ON a.UserID = g.UserID WHERE g.UserID = @UserID AND a.InsurePass = @PasswdHash;
SELECT CASE WHEN changes() > 0 THEN 0 ELSE 1 END AS [RETURN], CASE WHEN changes() > 0 THEN '' ELSE '银行密码错误' END AS ErrorDescribe;
UPDATE GameScoreInfo SET Score = Score + @TradeScore, InsureScore = InsureScore - @TradeScore
WHERE UserID = @UserID AND EXISTS (SELECT 1 FROM AccountsInfo WHERE UserID = @UserID AND InsurePass = @PasswdHash);
SELECT * FROM GameScoreInfo WHERE UserID = @UserID;
