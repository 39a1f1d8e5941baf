-- The game user of @UserID or @UserName.
SELECT UserID, UserName, ParentUserId, ParentAccount, GameScore, InsureScore, Nullity, RealName, Phone, QQ, RegisterDate FROM TUsers WHERE UserID = @UserID OR UserName = @UserName;
