-- Records the code sent to @Mobile; returns the rows written.
INSERT INTO CheckCode (UserId, Type, Mobile, Code, ClientIP) VALUES (@UserID, @Type, @Mobile, @Code, @Ip);
SELECT changes() AS [RETURN];
