-- The game users of agent @ProxyID (or of @LowerProxyId when above 0), by name, id and state when given, numbered @startIndex to @endIndex; with @DoCount 1, one row whose first cell is their count.
SELECT * FROM (SELECT ROW_NUMBER() OVER (ORDER BY UserID) AS RowNumber, UserID, UserName, ParentUserId, ParentAccount, GameScore, InsureScore, Nullity, RegisterDate, LastLogonDate FROM TUsers
    WHERE ParentUserId = CASE WHEN @LowerProxyId > 0 THEN @LowerProxyId ELSE @ProxyID END AND (IFNULL(@UserName, '') = '' OR UserName = @UserName) AND (@UserID <= 0 OR UserID = @UserID) AND (@Nullity < 0 OR Nullity = @Nullity))
WHERE @DoCount <> 1 AND RowNumber BETWEEN @startIndex AND @endIndex
UNION ALL
SELECT * FROM (SELECT COUNT(*), NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL FROM TUsers
    WHERE ParentUserId = CASE WHEN @LowerProxyId > 0 THEN @LowerProxyId ELSE @ProxyID END AND (IFNULL(@UserName, '') = '' OR UserName = @UserName) AND (@UserID <= 0 OR UserID = @UserID) AND (@Nullity < 0 OR Nullity = @Nullity))
WHERE @DoCount = 1;
