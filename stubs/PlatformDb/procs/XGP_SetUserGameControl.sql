-- Sets the game control of user @UserID: 0 done, 1 when there is no such user.
SELECT CASE WHEN EXISTS (SELECT 1 FROM TUsers WHERE UserID = @UserID) THEN 0 ELSE 1 END AS [RETURN];
INSERT OR REPLACE INTO UserGameControl (UserID, ControlValue, GameID, RoomID, Sender, ClientIP) SELECT @UserID, @ControlValue, @RecordGameID, @RecordRoomID, @Sender, @IP WHERE EXISTS (SELECT 1 FROM TUsers WHERE UserID = @UserID);
