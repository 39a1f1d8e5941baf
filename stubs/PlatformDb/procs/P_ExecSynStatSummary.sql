-- Brings each agent's counts of game users up to date (members; active ones are not frozen).
UPDATE ProxyInfo SET Members = (SELECT COUNT(*) FROM TUsers WHERE ParentUserId = ProxyInfo.ProxyId), ActiveMembers = (SELECT COUNT(*) FROM TUsers WHERE ParentUserId = ProxyInfo.ProxyId AND Nullity = 0);
