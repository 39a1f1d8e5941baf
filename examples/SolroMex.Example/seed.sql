-- Rows the example lists: two game kinds and the agent its operator works for.
INSERT INTO QPGameKind VALUES (101, 1, 'Doudizhu', 'ddz.exe', 1, 7);
INSERT INTO QPGameKind VALUES (102, 2, 'Mahjong', 'mj.exe', 1, 8);
INSERT INTO ProxyInfo (ProxyId, F_Account, F_Password, F_Name) VALUES (1, 'agent1', 'pw', 'Agent One');
