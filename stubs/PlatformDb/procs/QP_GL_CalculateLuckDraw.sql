-- Records a draw of roulette prize @rouletteId for @UserID and returns the prize drawn.
INSERT INTO KIT_QP_RouletteRecord (UserID, RouletteId, PrizeScore, ClientIP) SELECT @UserID, Id, PrizeScore, @Ip FROM KIT_QP_Roulette WHERE Id = @rouletteId;
SELECT Id AS RouletteId, PrizeName, PrizeScore, @UserID AS UserID FROM KIT_QP_Roulette WHERE Id = @rouletteId;
