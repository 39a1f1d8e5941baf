-- Agent @UserID and its direct sub-agents.
SELECT ProxyId AS UserId FROM ProxyInfo WHERE ProxyId = @UserID OR F_BelongsAgent = @UserID;
