-- The report module's tables and its manager's query views (SQLite). A table per entity, named by
-- the last part of its metadata name; a column per property; a reference holds the referenced key;
-- a list lives in the child's table through its reference back to the parent; an enum is stored as
-- its Value, a bool as 0/1, a date as 'yyyy-MM-dd HH:mm:ss', a LOB as a BLOB.
CREATE TABLE ReportInfo (ID INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, Type TEXT, Extend1 TEXT, Extend2 TEXT,
  Extend3 TEXT, ModuleTreeFullCode TEXT, CreateUser INTEGER, CreateTime TEXT, IsSystem INTEGER NOT NULL DEFAULT 0, Dept INTEGER);
CREATE TABLE ReportPanel (ID INTEGER PRIMARY KEY AUTOINCREMENT, MoudleFullCode TEXT, MenuName TEXT, PageCode TEXT,
  PluginUrl TEXT, PluginUrlType TEXT, MenuUrl TEXT);
CREATE TABLE ReportVersion (ID INTEGER PRIMARY KEY AUTOINCREMENT, ReportInfo INTEGER, FileName TEXT, Version TEXT,
  Content BLOB, Remark TEXT, Enable INTEGER NOT NULL DEFAULT 0, EditUser INTEGER, DataSourceMsg TEXT, EditTime TEXT,
  ReportPanel INTEGER);
CREATE INDEX ReportVersion_ReportInfo ON ReportVersion (ReportInfo);
CREATE TABLE ReportDs (ID INTEGER PRIMARY KEY AUTOINCREMENT, ReportVersion INTEGER, DsId TEXT, DsPId TEXT, DsType TEXT,
  FullName TEXT, PFullName TEXT, DsName TEXT, Prop TEXT);
CREATE INDEX ReportDs_ReportVersion ON ReportDs (ReportVersion);
CREATE TABLE ReportParam (ID INTEGER PRIMARY KEY AUTOINCREMENT, ReportVersion INTEGER, Name TEXT, Type TEXT,
  ParamType TEXT, Description TEXT);
CREATE INDEX ReportParam_ReportVersion ON ReportParam (ReportVersion);
-- An uploaded template until its report is saved; the report server reads it by ID.
CREATE TABLE ReportTemp (ID INTEGER PRIMARY KEY AUTOINCREMENT, TempContent BLOB);
CREATE TABLE ReportSystemArgs (ID INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, Value TEXT, CreateUser INTEGER,
  CreateTime TEXT, EditUser INTEGER, EditTime TEXT, Remark TEXT);
-- The SQL of a released query, by SqlKey (a sequence), one row per data set.
CREATE TABLE ReportReleaseSql (ID INTEGER PRIMARY KEY AUTOINCREMENT, SqlKey INTEGER, Sql TEXT, DsName TEXT,
  QueryArgs TEXT, SqlArgs TEXT);
CREATE INDEX ReportReleaseSql_SqlKey ON ReportReleaseSql (SqlKey);
-- The test component's entities.
CREATE TABLE ReportTestUser (ID INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, Sex TEXT, Age INTEGER, Address TEXT,
  Title TEXT, Degree TEXT);
CREATE TABLE TestUserIntrodution (ID INTEGER PRIMARY KEY AUTOINCREMENT, ReportTestUser INTEGER, ComName TEXT,
  WorkYear INTEGER, Description TEXT, Offer TEXT);

-- One row per report version: its report, panel, creator, editor, department and module tree folder
-- (tree_FullName and p_pt_FullName are the folder's path of names from the tree's root).
CREATE VIEW ReportQuery AS
WITH RECURSIVE TreePath (ID, FullName) AS (
  SELECT ID, Name FROM ModuleTree WHERE PID IS NULL OR PID NOT IN (SELECT ID FROM ModuleTree)
  UNION ALL
  SELECT m.ID, t.FullName || '/' || m.Name FROM ModuleTree m JOIN TreePath t ON m.PID = t.ID)
SELECT r.ID AS ID, r.Name AS Name, r.Type AS Type, r.IsSystem AS IsSystem,
  t.FullCode AS tree_FullCode, tp.FullName AS tree_FullName,
  v.ID AS v_ID, v.Version AS v_Version, v.FileName AS v_FileName, v.Remark AS v_Remark, v.Enable AS v_Enable,
  r.CreateTime AS createTime, v.EditTime AS editTime,
  p.PageCode AS p_PageCode, p.MoudleFullCode AS p_MoudleFullCode, ptp.FullName AS p_pt_FullName,
  p.MenuName AS p_MenuName, p.MenuUrl AS p_MenuUrl, p.PluginUrl AS p_PluginUrl, p.PluginUrlType AS p_PluginUrlType,
  r.Extend1 AS Extend1, r.Extend2 AS Extend2, r.Extend3 AS Extend3,
  r.CreateUser AS c_UserId, cu.Name AS createUserName, eu.Name AS editUserName,
  d.DeptId AS dept_DeptId, d.Name AS dept_Name, d.FullDeptId AS dept_FullDeptId, d.IndexCode AS dept_IndexCode,
  v.DataSourceMsg AS v_DataSourceMsg
FROM ReportVersion v
  JOIN ReportInfo r ON r.ID = v.ReportInfo
  LEFT JOIN ModuleTree t ON t.FullCode = r.ModuleTreeFullCode
  LEFT JOIN TreePath tp ON tp.ID = t.ID
  LEFT JOIN ReportPanel p ON p.ID = v.ReportPanel
  LEFT JOIN ModuleTree pt ON pt.FullCode = p.MoudleFullCode
  LEFT JOIN TreePath ptp ON ptp.ID = pt.ID
  LEFT JOIN "User" cu ON cu.UserId = r.CreateUser
  LEFT JOIN "User" eu ON eu.UserId = v.EditUser
  LEFT JOIN "Dept" d ON d.DeptId = r.Dept;

-- System arguments with their creator's and editor's names.
CREATE VIEW ReportSystemArgsQuery AS
SELECT a.ID AS ID, a.Name AS Name, a.Value AS Value, a.CreateTime AS CreateTime, a.EditTime AS EditTime,
  a.Remark AS Remark, cu.Name AS c_Name, eu.Name AS e_Name
FROM ReportSystemArgs a
  LEFT JOIN "User" cu ON cu.UserId = a.CreateUser
  LEFT JOIN "User" eu ON eu.UserId = a.EditUser;
