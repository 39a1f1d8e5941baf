-- Stores a feedback text of user @UserID.
INSERT INTO UserFeedback (UserID, Type, UserSuggest, UserCelluar) VALUES (@UserID, @Type, @UserSuggest, @UserCelluar);
