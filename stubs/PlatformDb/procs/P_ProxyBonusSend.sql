-- Pays the pending tax of sub-agent @F_Receiver of @F_SenderID from the sender's score into the receiver's: 0 done, 1 when it is not a sub-agent of the sender.
SELECT CASE WHEN EXISTS (SELECT 1 FROM ProxyInfo WHERE ProxyId = @F_Receiver AND F_BelongsAgent = @F_SenderID) THEN 0 ELSE 1 END AS [RETURN];
UPDATE ProxyInfo SET F_Score = F_Score - IFNULL((SELECT F_TmpTax FROM ProxyInfo WHERE ProxyId = @F_Receiver AND F_BelongsAgent = @F_SenderID), 0) WHERE ProxyId = @F_SenderID;
UPDATE ProxyInfo SET F_Score = F_Score + F_TmpTax, F_AllTax = F_AllTax + F_TmpTax, F_TmpTax = 0 WHERE ProxyId = @F_Receiver AND F_BelongsAgent = @F_SenderID;
