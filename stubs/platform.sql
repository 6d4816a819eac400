-- Platform stand-in (parts 4, 9 and 10 of shared/design.md): the platform's own tables and rows in
-- the module's database: users and departments, the module tree, portal pages and named sequences.
CREATE TABLE "Dept" (DeptId INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, FullDeptId TEXT, IndexCode TEXT);
CREATE TABLE "User" (UserId INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, Dept INTEGER);
-- NodeType tells a node's kind: "report" for report folders.
CREATE TABLE ModuleTree (ID INTEGER PRIMARY KEY AUTOINCREMENT, PID INTEGER, Name TEXT, FullCode TEXT UNIQUE,
  NodeType TEXT, IsLeaf INTEGER NOT NULL DEFAULT 0, Status INTEGER NOT NULL DEFAULT 0);
CREATE TABLE PortalPage (PageCode TEXT PRIMARY KEY, Url TEXT, BizFullCode TEXT, PageName TEXT, PageDescription TEXT);
CREATE TABLE "Sequence" (Name TEXT PRIMARY KEY, Value INTEGER NOT NULL);

INSERT INTO "Dept" (DeptId, Name, FullDeptId, IndexCode) VALUES (1, '总部', '1', 'HQ');
INSERT INTO "Dept" (DeptId, Name, FullDeptId, IndexCode) VALUES (2, '研发部', '1.2', 'RD');
INSERT INTO "User" (UserId, Name, Dept) VALUES (1001, '测试', 2);
INSERT INTO ModuleTree (ID, PID, Name, FullCode, NodeType, IsLeaf) VALUES (1, 0, '报表', 'root', 'report', 0);
INSERT INTO ModuleTree (ID, PID, Name, FullCode, NodeType, IsLeaf) VALUES (2, 1, '销售', 'root.sales', 'report', 0);
INSERT INTO ModuleTree (ID, PID, Name, FullCode, NodeType, IsLeaf) VALUES (3, 2, '月报', 'root.sales.month', 'report', 1);
INSERT INTO ModuleTree (ID, PID, Name, FullCode, NodeType, IsLeaf) VALUES (4, 1, '菜单', 'root.menu', 'menu', 1);
INSERT INTO ModuleTree (ID, PID, Name, FullCode, NodeType, IsLeaf) VALUES (10, 1, '库存', 'root.stock', 'report', 1);
