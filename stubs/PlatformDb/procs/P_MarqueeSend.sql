-- Adds a marquee text of @F_CreateUserId.
INSERT INTO MarqueeInfo (F_MSort, F_MType, F_Ip, F_CreateUserId, F_LastModifyProxyId, F_Content) VALUES (@F_MSort, @F_MType, @F_Ip, @F_CreateUserId, @F_CreateUserId, @F_Content);
