-- The losing game users of agent @ProxyID, biggest loss first.
SELECT ROW_NUMBER() OVER (ORDER BY s.WinScore) AS RankNo, u.UserID, u.UserName, s.WinScore FROM TUserInfoStat s JOIN TUsers u ON u.UserID = s.UserId
WHERE u.ParentUserId = @ProxyID AND s.WinScore < 0 ORDER BY s.WinScore;
