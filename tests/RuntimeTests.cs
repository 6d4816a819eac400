/*
 * Runs QueryController's runtime actions against reports stored directly through
 * IReportInfoService. NewReport builds a report with one version, a panel and the data sets it is
 * given. GetUrl and showReportByEntity answer encrypted parameters, which Decrypt reads through
 * the non-public SecretHelper. ReleaseRows then reads the ReportReleaseSql rows stored under the
 * decrypted key, so each test can inspect the SQL and arguments that were released.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using Mono.Data.Sqlite;
using Newtonsoft.Json.Linq;
using VALRELIO.Report.Biz;
using VALRELIO.Report.Manager.Entities;
using VALRELIO.Report.Manager.Services;
using VALRELIO.Runtime.Biz.Service;
using VALRELIO.Report.Exceptions;
using VALRELIO.Runtime.Common.Context;
using VALRELIO.Runtime.Config;
using VALRELIO.Runtime.Core.Databases;
using Xunit;

namespace VALRELIO.Report.Tests
{
    /// <summary>QueryController's runtime calls: report list, query report URL, print by entity.</summary>
    public class RuntimeTests
    {
        /// <summary>
        /// Every report made here is stored under this folder, which GetReportList is asked about.
        /// </summary>
        private const string Folder = "root.sales";

        /// <summary>
        /// xUnit makes a new instance for each test, so the report server is started before every
        /// test.
        /// </summary>
        public RuntimeTests() { Host.StartReportServer(); }

        private static ReportDs Ds(DsType type, string fullName, string prop)
        {
            // The name is the last dotted segment: "VALRELIO.Report.Test.ReportTestUserQuery"
            // gives "ReportTestUserQuery", which ReleaseRows uses as its key.
            return new ReportDs { DsId = fullName, DsName = fullName.Split('.').Last(), DsType = type, FullName = fullName, Prop = prop };
        }

        /// <summary>Stores a report with one version, its panel and data sets, as UploadReport would.</summary>
        private static long NewReport(ReportType type, bool enable, PluginUrlType panelType, string extend1, params ReportDs[] dses)
        {
            // A Guid name keeps each report's name distinct within the shared folder.
            var report = new ReportInfo { Name = "r" + Guid.NewGuid().ToString("N"), Type = type, ModuleTreeFullCode = Folder, Extend1 = extend1 };
            var version = new ReportVersion { FileName = "sales.raq", Version = "1.0", Enable = enable };
            // The plugin test expects PluginUrl "Sales.Month.View" to become
            // "/Sales/Month/View/View.aspx" in the URL.
            version.ReportPanel = new ReportPanel { PageCode = "RPT", MenuUrl = "/menu?id=", MenuName = "m", MoudleFullCode = Folder, PluginUrlType = panelType, PluginUrl = "Sales.Month.View" };
            foreach (var ds in dses) version.ReportDses.Add(ds);
            report.ReportVersions.Add(version);
            return ServiceFactory.GetService<IReportInfoService>().InsertEntity(report);
        }

        private static long QueryReport(bool enable = true, PluginUrlType panel = null)
        {
            // A null panel means a plain panel with no plugin URL.
            return NewReport(ReportType.Query, enable, panel ?? PluginUrlType.NoPluginUrl, null,
                Ds(DsType.query, "VALRELIO.Report.Test.ReportTestUserQuery", "Name;Age"));
        }

        private static string Decrypt(string text)
        {
            var helper = typeof(QueryController).Assembly.GetType("VALRELIO.Report.Biz.Facade.SecretHelper");
            // Decrypt is non-public and static, so it is found by reflection and invoked with no
            // instance.
            return (string)helper.GetMethod("Decrypt", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { text });
        }

        /// <summary>The release rows stored under a query key: data set name to (Sql, QueryArgs).</summary>
        private static Dictionary<string, string[]> ReleaseRows(string key)
        {
            // Keyed by data set name; if two rows share a name, the later one read replaces the
            // earlier.
            var rows = new Dictionary<string, string[]>();
            using (var connection = SqliteDatabase.Open())
            using (var command = new SqliteCommand("SELECT DsName, Sql, QueryArgs FROM ReportReleaseSql WHERE SqlKey = @key", connection))
            {
                // The key arrives as text and is stored as a number, so it is parsed before the
                // query.
                command.Parameters.AddWithValue("@key", long.Parse(key));
                using (var reader = command.ExecuteReader())
                    while (reader.Read()) rows[reader.GetString(0)] = new[] { reader.GetString(1), reader.GetString(2) };
            }
            return rows;
        }

        [Fact]
        public void GetReportListGivesTheEnabledReportsOfAFolderAndTypeNarrowedByExtends()
        {
            // A fresh mark per run means the narrowed list can only match reports made in this
            // test.
            string mark = Guid.NewGuid().ToString("N");
            // Only this report is enabled, of type List and carries the mark; the other three each
            // miss one of these.
            long wanted = NewReport(ReportType.List, true, PluginUrlType.NoPluginUrl, mark);
            NewReport(ReportType.List, false, PluginUrlType.NoPluginUrl, mark);
            NewReport(ReportType.Query, true, PluginUrlType.NoPluginUrl, mark);
            NewReport(ReportType.List, true, PluginUrlType.NoPluginUrl, "other");

            var narrowed = Host.Result("QueryController", "GetReportList", Folder, "List", new[] { mark });
            Assert.Equal(new[] { wanted }, narrowed.Select(r => (long)r["ID"]).ToArray());
            var all = Host.Result("QueryController", "GetReportList", Folder, "List", new string[0]);
            // Other tests also store reports in this folder, so only a lower bound holds: this
            // report and the "other" one.
            Assert.True(all.Count() >= 2);
            Assert.All(all, r => Assert.True((bool)r["v_Enable"] && (string)r["Type"] == "List"));
        }

        [Fact]
        public void GetUrlOfAQueryReportPointsAtTheReportServerWithItsReleasedSql()
        {
            long id = QueryReport();
            string url = (string)Host.Result("QueryController", "GetUrl", id);

            string address = VALRELIOConfigurationManager.Get("ReportServerAddress");
            Assert.StartsWith(address + "/ReportServer/reportJsp/showReport.jsp?", url);
            var query = HttpUtility.ParseQueryString(new Uri(url).Query);
            // reportId, raq and querySqlKey are sent encrypted and compared after decryption.
            Assert.Equal(id.ToString(), Decrypt(query["reportId"]));
            Assert.Equal("sales.raq", Decrypt(query["raq"]));
            var rows = ReleaseRows(Decrypt(query["querySqlKey"]));
            // The first element is the Sql column and the second is QueryArgs.
            string sql = rows["ReportTestUserQuery"][0];
            Assert.Contains("FROM [ReportTestUserQuery]", sql);
            Assert.Contains("system_userName=", rows["ReportTestUserQuery"][1]);
        }

        [Fact]
        public void GetUrlOfAPluginPanelGivesTheIndexPageWithThePluginPath()
        {
            long ud = QueryReport(panel: PluginUrlType.UDPluginUrl);
            // The dotted plugin path becomes a URL-encoded page path after the UD index page and
            // the report id.
            Assert.Equal("/VALRELIO/Report/UDIndex/UDIndex.aspx?reportId=" + ud + "&url=" + HttpUtility.UrlEncode("/Sales/Month/View/View.aspx"),
                (string)Host.Result("QueryController", "GetUrl", ud));
            long lr = QueryReport(panel: PluginUrlType.LRPluginUrl);
            Assert.StartsWith("/VALRELIO/Report/LRIndex/LRIndex.aspx?reportId=" + lr + "&url=", (string)Host.Result("QueryController", "GetUrl", lr));
        }

        [Fact]
        public void GetUrlRefusesWhatCannotBeShown()
        {
            // An id with no stored report fails with an error code.
            Assert.EndsWith("NOT_FOUND_REPORTINFO_BY_ID", (string)Host.Call("QueryController", "GetUrl", 987654321L)["errorCode"]);
            // A List report is refused because GetUrl expects a Query report.
            long list = NewReport(ReportType.List, true, PluginUrlType.NoPluginUrl, null, Ds(DsType.query, "VALRELIO.Report.Test.ReportTestUserQuery", "Name"));
            Assert.EndsWith("QUERY_REPORT_TYPE_ERROR", (string)Host.Call("QueryController", "GetUrl", list)["errorCode"]);
            // A disabled report gives a plain result text rather than an error answer.
            Assert.Equal("report_is_not_enable", (string)Host.Result("QueryController", "GetUrl", QueryReport(enable: false)));
            long id = QueryReport();
            string address = VALRELIOConfigurationManager.Get("ReportServerAddress");
            VALRELIOConfigurationManager.Set("ReportServerAddress", "http://127.0.0.1:1/report");
            // An unreachable report server also gives a plain result text.
            try { Assert.Equal("report_server_not_start", (string)Host.Result("QueryController", "GetUrl", id)); }
            finally { VALRELIOConfigurationManager.Set("ReportServerAddress", address); }
            // No one signed in: the report is not run as some fixed user.
            var session = DataContextManager.SessionContext;
            // With no session the call fails with REPORT_GENERIC, and the session is put back in
            // finally.
            DataContextManager.SessionContext = null;
            try { Assert.Equal(ReportServiceErrorCode.REPORT_GENERIC, (string)Host.Call("QueryController", "GetUrl", id)["errorCode"]); }
            finally { DataContextManager.SessionContext = session; }
        }

        /// <summary>
        /// A single plan over ReportTestUserQuery whose condition value holds an apostrophe.
        /// </summary>
        private static readonly object[] Plans =
        {
            new { QueryEntity = "VALRELIO.Report.Test.ReportTestUserQuery", Size = 0, Index = 0,
                  Conditions = new[] { new { Property = "Title", Operator = "=", Value = "O'Neil" } } }
        };

        [Fact]
        public void ShowReportByEntityReleasesTheEntityAndQuerySqlWithTheArguments()
        {
            // One entity data set and one query data set, each released under its own name.
            long id = NewReport(ReportType.List, true, PluginUrlType.NoPluginUrl, null,
                Ds(DsType.entity, "VALRELIO.Report.Test.ReportTestUser", "x.Name;x.Age"),
                Ds(DsType.query, "VALRELIO.Report.Test.ReportTestUserQuery", "Name;Title"));
            var args = new[] { new { Key = "dept", Value = "sales" } };
            // 42 is the entity id and args are extra key/value arguments passed to the report.
            var result = Host.Result("QueryController", "showReportByEntity", id, 42L, Plans, args)
                .ToDictionary(t => (string)t["Key"], t => (string)t["Value"]);

            // The answer lists exactly these five keys, in this order.
            Assert.Equal(new[] { "raq", "querySqlKey", "ct", "reportId", "url" }, result.Keys.ToArray());
            Assert.Equal("sales.raq", Decrypt(result["raq"]));
            Assert.Equal(id.ToString(), Decrypt(result["reportId"]));
            var rows = ReleaseRows(Decrypt(result["querySqlKey"]));
            // The entity's SQL filters on the id 42 that was passed in.
            Assert.Contains("= 42", rows["ReportTestUser"][0]);
            // The apostrophe in the condition value is doubled inside the quoted SQL literal.
            Assert.Contains("Title = 'O''Neil'", rows["ReportTestUserQuery"][0]);
            // The extra argument comes first in each QueryArgs, followed by the system user name.
            Assert.All(rows.Values, r => Assert.Contains("dept=sales&system_userName=", r[1]));
            Assert.Contains("system_date=", rows["ReportTestUser"][1]);
        }

        [Fact]
        public void ShowReportByEntityRefusesPlansThatMatchNoQueryDataSet()
        {
            long id = NewReport(ReportType.List, true, PluginUrlType.NoPluginUrl, null,
                Ds(DsType.query, "VALRELIO.Report.Test.ReportTestUserQuery", "Name"));
            // The plan names a manager view that matches none of the report's query data sets.
            var plans = new[] { new { QueryEntity = "VALRELIO.Report.Manager.ReportQuery" } };
            Assert.EndsWith("QUERYPLAN_WITH_REPORT_IS_ERROR", (string)Host.Call("QueryController", "showReportByEntity", id, 1L, plans, null)["errorCode"]);
        }
    }
}
