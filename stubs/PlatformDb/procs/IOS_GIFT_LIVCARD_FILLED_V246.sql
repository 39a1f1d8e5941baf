-- Tops up account @UserAccounts (from the app) with the unused card @SerialID of @Password; an error text otherwise.
SELECT CASE WHEN EXISTS (SELECT 1 FROM LivCard WHERE SerialID = @SerialID AND Password = @Password AND UseDate IS NULL)
    AND EXISTS (SELECT 1 FROM AccountsInfo WHERE Accounts = @UserAccounts) THEN '' ELSE '卡号或密码错误' END AS ErrorDescribe;
UPDATE GameScoreInfo SET Score = Score + (SELECT CardPrice FROM LivCard WHERE SerialID = @SerialID)
WHERE UserID = (SELECT UserID FROM AccountsInfo WHERE Accounts = @UserAccounts) AND EXISTS (SELECT 1 FROM LivCard WHERE SerialID = @SerialID AND Password = @Password AND UseDate IS NULL);
UPDATE LivCard SET UseDate = datetime('now', 'localtime'), UserID = (SELECT UserID FROM AccountsInfo WHERE Accounts = @UserAccounts)
WHERE SerialID = @SerialID AND Password = @Password AND UseDate IS NULL AND EXISTS (SELECT 1 FROM AccountsInfo WHERE Accounts = @UserAccounts);
SELECT c.SerialID, c.CardPrice, a.Accounts, g.Score FROM LivCard c JOIN AccountsInfo a ON a.UserID = c.UserID JOIN GameScoreInfo g ON g.UserID = c.UserID WHERE c.SerialID = @SerialID;
