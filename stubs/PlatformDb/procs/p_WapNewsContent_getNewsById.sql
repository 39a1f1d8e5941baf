-- The news item of @newsId with its class name.
SELECT p.*, n.NewsClassName FROM O_NewsCotent p LEFT JOIN T_NewsClass n ON n.NewsClassIDPK = p.NewsClassIDFK WHERE p.WapNewsIDPK = @newsId;
