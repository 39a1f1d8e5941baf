-- The direct sub-agents of @proxyId (by name, id, state and parent when given), numbered @startIndex to @endIndex; with @doCount 1, one row whose first cell is their count.
WITH r AS (SELECT ROW_NUMBER() OVER (ORDER BY ProxyId) AS RowNumber, ProxyId, F_ProxyId, F_BelongsAgent, F_Account, F_Password, F_BankPassword, F_Name, F_Phone, F_qq, F_ProxyLevel, F_Score, F_AssignProportion, F_AllTax, F_TmpTax, F_TotalUpScore, F_TotalDownScore, F_FreezeState, F_RegisterDate, F_IsOnLine, F_AllowCreate, Members, ActiveMembers, F_ProfitProportion FROM ProxyInfo
    WHERE F_BelongsAgent = CASE WHEN @parentProxyId > 0 THEN @parentProxyId ELSE @proxyId END AND (IFNULL(@subProxyName, '') = '' OR F_Account = @subProxyName)
    AND (@subProxyId <= 0 OR ProxyId = @subProxyId) AND (@nullity < 0 OR F_FreezeState = @nullity))
SELECT * FROM r WHERE @doCount <> 1 AND RowNumber BETWEEN @startIndex AND @endIndex
UNION ALL
SELECT COUNT(*), NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL FROM r HAVING @doCount = 1;
