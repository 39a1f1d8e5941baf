-- Moves @UserTakeScore of @UserID from the bank into the game score: '0' done, '4' for a wrong bank password.
SELECT CASE WHEN EXISTS (SELECT 1 FROM AccountsInfo WHERE UserID = @UserID AND InsurePass = @Password) THEN '0' ELSE '4' END AS ErrorDescribe;
UPDATE GameScoreInfo SET Score = Score + @UserTakeScore, InsureScore = InsureScore - @UserTakeScore
WHERE UserID = @UserID AND EXISTS (SELECT 1 FROM AccountsInfo WHERE UserID = @UserID AND InsurePass = @Password);
