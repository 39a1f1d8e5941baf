-- The tax records of game user @UserID, numbered @startIndex to @endIndex; with @DoCount 1, one row whose first cell is their count.
SELECT * FROM (SELECT ROW_NUMBER() OVER (ORDER BY CollectDate DESC, ID DESC) AS RowNumber, UserID, TaxScore, CollectDate FROM RecordUserTax WHERE UserID = @UserID)
WHERE @DoCount <> 1 AND RowNumber BETWEEN @startIndex AND @endIndex
UNION ALL
SELECT COUNT(*), NULL, NULL, NULL FROM RecordUserTax WHERE UserID = @UserID HAVING @DoCount = 1;
