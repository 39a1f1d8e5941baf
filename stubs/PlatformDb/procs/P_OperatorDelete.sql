DELETE FROM Operator WHERE OperatorId = @OperatorId;
