-- Deletes operator @OperatorId.
DELETE FROM Operator WHERE OperatorId = @OperatorId;
