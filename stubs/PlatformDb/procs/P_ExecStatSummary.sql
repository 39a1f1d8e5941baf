-- Brings each agent's pending tax up to date: the tax of its game users not yet paid out.
UPDATE ProxyInfo SET F_TmpTax = (SELECT IFNULL(SUM(t.TaxScore), 0) FROM RecordUserTax t JOIN TUsers u ON u.UserID = t.UserID WHERE u.ParentUserId = ProxyInfo.ProxyId) - F_AllTax;
