// The report designer's calls of QueryController over the test component's metadata (metadata/),
// and the test users that InitTestUserData saves.
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using VALRELIO.Report.Exceptions;
using Xunit;

namespace VALRELIO.Report.Tests
{
    /// <summary>
    /// Tests drive QueryController and ReleaseController through Host, which sends each call as a
    /// Direct request, and they check the designer's answers over the test metadata. Xml parses a
    /// call's string result as XML. Texts reads the name of each element on a two-level path. Error
    /// tests read the errorCode of an exception answer. The data test counts the rows before and
    /// after InitTestUserData, because the database file is shared by every test in the run.
    /// </summary>
    public class DesignerTests
    {
        private const string Query = "VALRELIO.Report.Test.ReportTestUserQuery";
        private const string User = "VALRELIO.Report.Test.ReportTestUser";
        private const string Intro = "VALRELIO.Report.Test.TestUserIntrodution";
        /// <summary>
        /// A named statement is addressed as its SQL namespace and statement name joined by ";",
        /// and the tree lists it as a "statement" node apart from its namespace's "sql" node.
        /// </summary>
        private const string Statement = "VALRELIO.Report.Test.TestNamedSql;SelectStatementInfo";

        /// <summary>
        /// Host.Result asserts an rpc answer, so a failing call fails the test with its message
        /// before the result is cast to a string and parsed.
        /// </summary>
        private static XElement Xml(string method, params object[] data)
        {
            return XElement.Parse((string)Host.Result("QueryController", method, data));
        }

        private static string[] Texts(XElement e, string path)
        {
            // The path must have at least two "/" segments: with one, indexing [1] throws
            // IndexOutOfRangeException, and segments after the second are ignored.
            return e.Elements(path.Split('/')[0]).Elements(path.Split('/')[1]).Select(x => (string)x.Element("name")).ToArray();
        }

        [Fact]
        public void GetMetadataTreeListsTheQueryEntityTheEntityAndTheNamedSqlWithItsStatement()
        {
            // ToDictionary throws on a full name that appears twice, and an absent full name makes
            // the indexers below throw KeyNotFoundException.
            var nodes = Xml("GetMetadataTree").Descendants("node").ToDictionary(n => (string)n.Element("fullName"), n => (string)n.Element("type"));
            Assert.Equal("query", nodes[Query]);
            Assert.Equal("entity", nodes[User]);
            Assert.Equal("sql", nodes["VALRELIO.Report.Test.TestNamedSql"]);
            Assert.Equal("statement", nodes[Statement]);
        }

        [Fact]
        public void GetMetadataPropertyTreeOfTheQueryListsItsVisibleProperties()
        {
            var tree = Xml("GetMetadataPropertyTree", Query, "query");
            Assert.Equal("报表测试用户查询", (string)tree.Element("text"));
            // The comparison is ordered, and ID is not expected in the query's list, unlike the
            // entity's list below.
            Assert.Equal(new[] { "Name", "Sex", "Age", "Address", "Title", "Degree" }, Texts(tree, "properties/property"));
        }

        [Fact]
        public void GetMetadataPropertyTreeOfTheEntityHoldsItsIntrodutionsAsAChildTree()
        {
            var tree = Xml("GetMetadataPropertyTree", User, "entity");
            Assert.Equal(new[] { "ID", "Name", "Sex", "Age", "Address", "Title", "Degree" }, Texts(tree, "properties/property"));
            // Single requires that the entity has exactly one child entity.
            var child = tree.Element("childEntities").Elements("entity").Single();
            Assert.Equal(Intro, (string)child.Element("fullName"));
            Assert.Equal("childEntity", (string)child.Element("type"));
            Assert.Equal("TestUserIntrodutions", (string)child.Element("propertyName"));
            Assert.Equal(new[] { "ID", "ComName", "WorkYear", "Description", "Offer" }, Texts(child, "properties/property"));
        }

        [Fact]
        public void GetMetadataPropertyTreeOfTheStatementListsItsParametersAndResultColumns()
        {
            var tree = Xml("GetMetadataPropertyTree", Statement, "statement");
            Assert.Equal(new[] { "id", "fid", "sex", "aaa" }, Texts(tree, "metadataParams/metadataParam"));
            // Only the first parameter's data type is checked, which is id as Int64.
            Assert.Equal("Int64", (string)tree.Element("metadataParams").Element("metadataParam").Element("dataType"));
            Assert.Equal(new[] { "ID", "Name", "Sex", "Age", "Address", "Title", "Degree" }, Texts(tree, "properties/property"));
        }

        [Fact]
        public void GetNamedSqlGivesTheParametersWithTheirValuesThenTheTranslatedStatement()
        {
            // The input gives values as name=value pairs separated by ";#;". The answer lists
            // every parameter in the statement's order, as name;#;value;#;type joined and ended by
            // "&&": id gets 5 and sex gets 1, while fid and aaa, which were not given, stay empty.
            // The SQL follows the last "&&".
            string text = (string)Host.Result("QueryController", "GetNamedSql", Statement, "id=5;#;sex=1");
            Assert.Equal("id;#;5;#;Int64&&fid;#;;#;String&&sex;#;1;#;String&&aaa;#;;#;String&&"
                + "SELECT ID, Name, Sex, Age, Address, Title, Degree FROM [ReportTestUser] WHERE ID >= @id"
                + " AND (@fid IS NULL OR ID IN (SELECT ReportTestUser FROM [TestUserIntrodution] WHERE ComName = @fid))"
                + " AND (@sex IS NULL OR Sex = @sex) AND (@aaa IS NULL OR Address LIKE @aaa)", text);
        }

        [Fact]
        public void GetSemanticXmlsGivesOneSemanticForEachDataSet()
        {
            // The query data set names plain properties. The others use x.-prefixed paths,
            // including one through the child list (x.TestUserIntrodutions.ComName) and one
            // through the parent reference (x.ReportTestUser.Name).
            var sets = new[]
            {
                new { DsId = "q", DsType = "query", FullName = Query, PFullName = (string)null, Properties = "ID;Name;Sex" },
                new { DsId = "e", DsType = "entity", FullName = User, PFullName = (string)null, Properties = "x.Age;x.Sex;x.TestUserIntrodutions.ComName" },
                new { DsId = "c", DsType = "childEntity", FullName = Intro, PFullName = User, Properties = "x.ComName;x.ReportTestUser.Name" },
                new { DsId = "s", DsType = "statement", FullName = Statement, PFullName = (string)null, Properties = "x.ID;x.Sex;Name" },
            };
            var semantics = Xml("GetSemanticXmls", new object[] { sets }).Elements("semantic").ToDictionary(s => (string)s.Element("dsId"));
            var props = semantics.ToDictionary(s => s.Key, s => s.Value.Element("props").Elements("prop").ToList());

            // Name is read under an alias that carries the zh-CN suffix, and its prop takes that
            // alias as its name.
            Assert.Equal("SELECT ID, Name AS [Name_zh-CN], Sex FROM [ReportTestUserQuery]", (string)semantics["q"].Element("sql"));
            Assert.Equal(new[] { "ID", "Name_zh-CN", "Sex" }, props["q"].Select(p => (string)p.Element("name")));

            string sql = (string)semantics["e"].Element("sql");
            // The test checks only the start and the end of the SQL because the root_ aliases are
            // not fixed here. The check below instead requires each prop name to appear bracketed
            // in the SQL.
            Assert.StartsWith("SELECT T0.Age AS [root_", sql);
            Assert.EndsWith(" FROM [ReportTestUser] T0 LEFT JOIN [TestUserIntrodution] T1 ON T1.ReportTestUser = T0.ID WHERE T0.ID = @sys_entity_id", sql);
            Assert.Equal(new[] { "年龄", "性别", "工作经历_公司名称" }, props["e"].Select(p => (string)p.Element("value")));
            // Index 1 is Sex, the second entry of the entity's Properties, and its enum entries
            // are checked in order as key:value.
            Assert.Equal(new[] { "1:男", "0:女" }, props["e"][1].Descendants("enum").Select(e => e.Element("key").Value + ":" + e.Element("value").Value));
            foreach (var p in props["e"]) Assert.Contains("[" + (string)p.Element("name") + "]", sql);

            sql = (string)semantics["c"].Element("sql");
            Assert.EndsWith(" FROM [TestUserIntrodution] T0 LEFT JOIN [ReportTestUser] T1 ON T1.ID = T0.ReportTestUser WHERE T0.ReportTestUser = @sys_child_entity_f_id", sql);
            Assert.Equal(new[] { "公司名称", "报表测试用户_姓名" }, props["c"].Select(p => (string)p.Element("value")));
            // A linked multilingual column keeps the culture in its name, as the SQL does.
            foreach (var p in props["c"]) Assert.Contains("[" + (string)p.Element("name") + "]", sql);

            // A statement's semantic has no sql element, but it lists every statement parameter as
            // a semanticArg.
            Assert.Null(semantics["s"].Element("sql"));
            // An entry without a "." names no column and is skipped.
            Assert.Equal(new[] { "ID", "Sex" }, props["s"].Select(p => (string)p.Element("name")));
            Assert.Equal(new[] { "id", "fid", "sex", "aaa" }, semantics["s"].Descendants("semanticArg").Select(a => (string)a.Element("name")));
        }

        [Fact]
        public void InitTestUserDataSavesTenUsersWithTheirIntrodutionsThatTheQueryViewShows()
        {
            // Size 0 asks for all rows. Rows left by earlier calls on the shared database are
            // skipped by count, which assumes that the new rows come after them in the grid's
            // order.
            var plan = new { QueryEntity = Query, Size = 0, Index = 0 };
            int before = ((JArray)Host.Result("ReleaseController", "GetGridStore", plan)["Data"]).Count;
            Host.Result("QueryController", "InitTestUserData");
            var rows = ((JArray)Host.Result("ReleaseController", "GetGridStore", plan)["Data"]).Skip(before).ToList();
            Assert.Equal(10, rows.Count);
            Assert.All(rows, r => Assert.Equal("博士", (string)r["Title"]));
            // Exactly five of the ten rows are expected to be female.
            Assert.Equal(5, rows.Count(r => (string)r["Sex"] == "female"));
            // Each introduction belongs to a saved user and was written as InitTestUserData makes it.
            Assert.NotEqual(0L, Count("SELECT COUNT(*) FROM {" + Intro + "}"));
            // A row is counted when an introduction has no user, or when "ComName is Oracle" and
            // "Offer is offer0 or offer2" differ. A count of zero means that Oracle introductions
            // are exactly those with offer0 or offer2.
            Assert.Equal(0L, Count("SELECT COUNT(*) FROM {" + Intro + "} i LEFT JOIN {" + User + "} u ON u.ID = i.ReportTestUser"
                + " WHERE u.ID IS NULL OR (i.ComName = 'Oracle') <> (i.Offer IN ('offer0', 'offer2'))"));
        }

        private static long Count(string gsql)
        {
            // The scalar is unboxed straight to long, so a COUNT boxed as another type would throw
            // InvalidCastException.
            return (long)new VALRELIO.Runtime.GSql.Client.ADO.GSqlCommand { CommandText = gsql }.ExecuteScalar();
        }

        [Fact]
        public void AnUnknownQueryEntityIsNotFound()
        {
            var set = new { DsId = "q", DsType = "query", FullName = "VALRELIO.Report.Test.NoSuchQuery", Properties = "ID" };
            // Call is used instead of Result because an exception answer is expected, and its
            // errorCode is set only for a VALRELIOBizException.
            var answer = Host.Call("QueryController", "GetSemanticXmls", new object[] { new[] { set } });
            Assert.Equal(ReportServiceErrorCode.NOT_FOUND_QUERYENTITY, (string)answer["errorCode"]);
        }

        [Fact]
        public void AnUnknownNamedSqlNamespaceIsNotFound()
        {
            // The statement name is well formed, but its namespace does not exist.
            var answer = Host.Call("QueryController", "GetMetadataPropertyTree", "VALRELIO.Report.Test.NoSuchSql;SelectStatementInfo", "statement");
            Assert.Equal(ReportServiceErrorCode.NOT_FOUND_NAMEDSQL, (string)answer["errorCode"]);
        }

        [Fact]
        public void ANamedStatementThatIsNoSelectIsAReportError()
        {
            const string update = "VALRELIO.Report.Tests.TestCommandSql;AgeUp";
            var set = new { DsId = "u", DsType = "statement", FullName = update, Properties = "x.Age" };
            // The same non-select statement gives REPORT_GENERIC both when its semantics are built
            // and when its property tree is built.
            Assert.Equal(ReportServiceErrorCode.REPORT_GENERIC, (string)Host.Call("QueryController", "GetSemanticXmls", new object[] { new[] { set } })["errorCode"]);
            Assert.Equal(ReportServiceErrorCode.REPORT_GENERIC, (string)Host.Call("QueryController", "GetMetadataPropertyTree", update, "statement")["errorCode"]);
        }
    }
}
