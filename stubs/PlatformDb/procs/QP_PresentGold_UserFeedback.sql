INSERT INTO UserFeedback (UserID, Type, UserSuggest, UserCelluar) VALUES (@UserID, @Type, @UserSuggest, @UserCelluar);
