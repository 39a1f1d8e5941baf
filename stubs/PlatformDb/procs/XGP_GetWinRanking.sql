-- The winning game users of agent @ProxyID updated since @startIndex, best first.
SELECT ROW_NUMBER() OVER (ORDER BY s.WinScore DESC) AS RankNo, u.UserID, u.UserName, s.WinScore FROM TUserInfoStat s JOIN TUsers u ON u.UserID = s.UserId
WHERE u.ParentUserId = @ProxyID AND s.WinScore > 0 AND s.UpdateTime >= @startIndex ORDER BY s.WinScore DESC;
