-- Moves @Score of @UserID from the game score into the bank: '0' done, '8' when the user has no score row.
SELECT CASE WHEN EXISTS (SELECT 1 FROM GameScoreInfo WHERE UserID = @UserID) THEN '0' ELSE '8' END AS ErrorDescribe;
UPDATE GameScoreInfo SET Score = Score - @Score, InsureScore = InsureScore + @Score WHERE UserID = @UserID;
