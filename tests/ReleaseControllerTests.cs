// The report manager's jobs through ReleaseController (and QueryController's tree and user tests),
// called as the host calls them, against the store, the portal pages and the report server stand-in.
using System;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using VALRELIO.Portal.Service;
using VALRELIO.Report.Manager.Services;
using VALRELIO.Runtime.Biz.Query;
using VALRELIO.Runtime.Biz.Service;
using VALRELIO.Runtime.Config;
using Xunit;

namespace VALRELIO.Report.Tests
{
    /// <summary>Reports made through the controller (the report server stand-in started on the tests' address).</summary>
    public static class Reports
    {
        /// <summary>
        /// Builds a template as JSON: one dsJson entry per data set, each of type query over
        /// ReportTestUserQuery with properties Name;Age, and one int text parameter per name in
        /// paramJson.
        /// </summary>
        public static byte[] Template(string[] dataSets, params string[] parameters)
        {
            // For example, Template(new[] { "orders" }) gives one dsJson entry whose DsId and
            // DsName are "orders", and an empty paramJson.
            var template = new JObject
            {
                { "dsJson", new JArray(dataSets.Select(d => new JObject { { "DsId", d }, { "DsPId", null }, { "DsName", d }, { "DsType", "query" },
                    { "FullName", "VALRELIO.Report.Test.ReportTestUserQuery" }, { "PFullName", null }, { "Prop", "Name;Age" } })) },
                { "paramJson", new JArray(parameters.Select(p => new JObject { { "Name", p }, { "Type", "int" }, { "ParamType", "text" }, { "Description", p } })) }
            };
            // These exact bytes come back after Base64 decoding in the download test, which
            // compares them byte for byte.
            return Encoding.UTF8.GetBytes(template.ToString());
        }

        /// <summary>
        /// Two data sets, users and intros, and one parameter, age; the upload test expects these
        /// names once UploadTempReport has parsed the template.
        /// </summary>
        public static readonly byte[] Sales = Template(new[] { "users", "intros" }, "age");

        /// <summary>
        /// The upload shape the controller takes: a file name and the content as Base64 text.
        /// </summary>
        public static JObject File(byte[] content) { return new JObject { { "Name", "sales.raq" }, { "Content", Convert.ToBase64String(content) } }; }

        public static JObject Temp(byte[] content)
        {
            // UploadTempReport needs the report server to answer, so it is started first; when it
            // is unreachable the call fails with TOMCAT_IS_NOT_START, as a later test shows.
            Host.StartReportServer();
            return (JObject)Host.Result("ReleaseController", "UploadTempReport", File(content));
        }

        /// <summary>
        /// Every panel uses page code "RPT"; the page registered for a report is "RPT" plus its id,
        /// which PageExists checks.
        /// </summary>
        public static JObject Panel(string menuName)
        {
            return new JObject { { "PageCode", "RPT" }, { "MenuUrl", "/report/show?id=" }, { "MenuName", menuName }, { "MoudleFullCode", "root.sales" } };
        }

        /// <summary>Uploads a report of the Sales template; its id.</summary>
        public static long Upload(string name, string type = "Query", string version = "1.0", string folder = "root.sales.month")
        {
            // The parsed temporary version is completed with the fields UploadReport stores: file
            // name, version text, enable flag, remark and panel.
            var version0 = Temp(Sales);
            version0["FileName"] = "sales.raq";
            version0["Version"] = version;
            version0["Enable"] = true;
            version0["Remark"] = "first";
            // The report name doubles as the panel's menu name.
            version0["ReportPanel"] = Panel(name);
            var info = new JObject { { "Name", name }, { "Type", type }, { "ModuleTreeFullCode", folder }, { "Dept", new JObject { { "DeptId", 2 } } },
                { "ReportVersions", new JArray(version0) } };
            // UploadReport answers the new report's id, which the tests use for every later
            // lookup.
            return (long)Host.Result("ReleaseController", "UploadReport", info);
        }

        public static JObject Plan(string view, int size, int index, params object[] conditions)
        {
            // The view name is prefixed with the manager namespace, so "ReportQuery" becomes
            // "VALRELIO.Report.Manager.ReportQuery".
            return new JObject { { "QueryEntity", "VALRELIO.Report.Manager." + view }, { "Size", size }, { "Index", index },
                { "Conditions", new JArray(conditions) } };
        }

        public static JObject Condition(string property, string op, object value)
        {
            // JToken.FromObject lets a condition value be a long id or a string pattern.
            return new JObject { { "Property", property }, { "Operator", op }, { "Value", JToken.FromObject(value) } };
        }

        public static JObject Grid(string view, int size, int index, params object[] conditions)
        {
            // The answer holds the page's rows in Data and, for paged calls, the full match count
            // in TotalCount.
            return (JObject)Host.Result("ReleaseController", "GetGridStore", Plan(view, size, index, conditions));
        }

        /// <summary>The ReportQuery row of a report (its first version).</summary>
        public static JObject Row(long reportId) { return (JObject)Grid("ReportQuery", 0, 0, Condition("ID", "=", reportId))["Data"][0]; }

        /// <summary>
        /// The page code is "RPT" followed by the id, e.g. report 42 gives "RPT42".
        /// </summary>
        public static bool PageExists(long reportId) { return new PageService().IsExistPage("RPT" + reportId); }
    }

    public class ReleaseControllerTests
    {
        [Fact]
        public void GetFolderTreeAnswersTheReportFoldersUnderACodeAtAllLevels()
        {
            // Asked for "root", the tree lists folders at every depth below it, here
            // root.sales.month under root.sales, but not root itself.
            var codes = Host.Result("ReleaseController", "GetFolderTree", "root").Select(n => (string)n["FullCode"]).ToArray();
            Assert.Equal(new[] { "root.sales", "root.sales.month", "root.stock" }, codes);
        }

        [Fact]
        public void GetGridStoreOverReportQueryGivesAllRowsOrAPageWithTheTotal()
        {
            long[] ids = { Reports.Upload("grid-a"), Reports.Upload("grid-b"), Reports.Upload("grid-c") };
            var all = Reports.Grid("ReportQuery", 0, 0, Reports.Condition("Name", "like", "grid-%"));
            // Rows come back in the order of their ids, which is the order of upload.
            Assert.Equal(ids, all["Data"].Select(r => (long)r["ID"]));
            var row = all["Data"][0];
            // The prefixed columns come from joined records: tree_ for the folder, dept_ for
            // department 2, p_ for the panel and v_ for the first version.
            Assert.Equal(new object[] { "报表/销售/月报", "测试", "研发部", "RPT", "1.0", true },
                new object[] { (string)row["tree_FullName"], (string)row["createUserName"], (string)row["dept_Name"], (string)row["p_PageCode"], (string)row["v_Version"], (bool)row["v_Enable"] });

            // Size 2 with Index 1 is the second page: rows three and four of the three matches, so
            // only grid-c, while TotalCount still counts all three.
            var page = Reports.Grid("ReportQuery", 2, 1, Reports.Condition("Name", "like", "grid-%"));
            Assert.Equal(new[] { "grid-c" }, page["Data"].Select(r => (string)r["Name"]));
            Assert.Equal(3, (long)page["TotalCount"]);
        }

        [Fact]
        public void UploadReportSavesTheTemporaryVersionRegistersThePageAndDropsTheTemp()
        {
            var version = Reports.Temp(Reports.Sales);
            // The version is not stored yet, so its ID is 0; TempId names the temporary record
            // that holds the parsed upload.
            Assert.Equal(0, (long)version["ID"]);
            Assert.Equal(new[] { "users", "intros" }, version["ReportDses"].Select(d => (string)d["DsName"]));
            Assert.Equal(new[] { "age" }, version["ReportParams"].Select(p => (string)p["Name"]));
            long tempId = (long)version["TempId"];
            Assert.NotNull(ServiceFactory.GetService<IReportTempService>().GetEntity(tempId));

            version["FileName"] = "sales.raq";
            version["Version"] = "1.0";
            version["ReportPanel"] = Reports.Panel("sales");
            // Unlike Reports.Upload, this report has no department and no Enable or Remark on its
            // version.
            var info = new JObject { { "Name", "upload" }, { "Type", "Query" }, { "ModuleTreeFullCode", "root.sales" }, { "ReportVersions", new JArray(version) } };
            long id = (long)Host.Result("ReleaseController", "UploadReport", info);

            var saved = ServiceFactory.GetService<IReportInfoService>().GetEntity(id).ReportVersions.Single();
            Assert.Equal(new[] { "users", "intros" }, saved.ReportDses.Select(d => d.DsName));
            // In the loaded graph each data set refers back to the very same version object, not
            // to a copy.
            Assert.Same(saved, saved.ReportDses[0].ReportVersion);
            Assert.Equal("RPT", saved.ReportPanel.PageCode);
            Assert.True(Reports.PageExists(id));
            // Once the report is saved, the temporary record is gone.
            Assert.Null(ServiceFactory.GetService<IReportTempService>().GetEntity(tempId));
        }

        [Fact]
        public void DownReportFileGivesTheTemplateUnderTheFileNameAndVersion()
        {
            long id = Reports.Upload("download");
            // ValidatorDownReportFile takes the report id, while DownReportFile takes the version
            // id read from the row's v_ID column.
            Assert.True((bool)Host.Result("ReleaseController", "ValidatorDownReportFile", id));
            var file = Host.Result("ReleaseController", "DownReportFile", (long)Reports.Row(id)["v_ID"]);
            // The name is the file name without its extension, an underscore and the version:
            // "sales.raq" at "1.0" gives "sales_1.0".
            Assert.Equal("sales_1.0", (string)file["Name"]);
            Assert.Equal(Reports.Sales, Convert.FromBase64String((string)file["Content"]));
        }

        [Fact]
        public void EditReportWithoutATemplateSavesTheChangedFieldsOnly()
        {
            long id = Reports.Upload("edit-a");
            // The version sent carries only its ID, a new remark and a new panel; it has no
            // TempId, so there is no template to replace.
            var version = new JObject { { "ID", Reports.Row(id)["v_ID"] }, { "Remark", "second" }, { "ReportPanel", Reports.Panel("edit-b menu") } };
            Host.Result("ReleaseController", "EditReport", new JObject { { "ID", id }, { "Name", "edit-b" }, { "Type", "Query" }, { "ReportVersions", new JArray(version) } });
            var row = Reports.Row(id);
            // The file name and folder keep their uploaded values, and the editing user's name is
            // now filled in.
            Assert.Equal(new[] { "edit-b", "second", "sales.raq", "root.sales.month", "edit-b menu", "测试" },
                new[] { (string)row["Name"], (string)row["v_Remark"], (string)row["v_FileName"], (string)row["tree_FullCode"], (string)row["p_MenuName"], (string)row["editUserName"] });
            Assert.True(Reports.PageExists(id));
        }

        [Fact]
        public void EditReportWithATemplateReplacesTheDataSetsAndParameters()
        {
            long id = Reports.Upload("edit-template");
            // The new temporary upload has one data set, orders, and no parameters.
            var version = Reports.Temp(Reports.Template(new[] { "orders" }));
            version["ID"] = Reports.Row(id)["v_ID"];
            version["FileName"] = "orders.raq";
            version["Version"] = "1.1";
            version["ReportPanel"] = Reports.Panel("orders");
            // No Name is sent here; the data sets, parameters and file name come from the
            // temporary version matched by ID.
            Host.Result("ReleaseController", "EditReport", new JObject { { "ID", id }, { "Type", "Query" }, { "ReportVersions", new JArray(version) } });
            var saved = ServiceFactory.GetService<IReportInfoService>().GetEntity(id).ReportVersions.Single();
            Assert.Equal(new[] { "orders" }, saved.ReportDses.Select(d => d.DsName));
            // The old age parameter is dropped because the new template declares none.
            Assert.Empty(saved.ReportParams);
            // The download name follows the new file name and version: "orders.raq" at "1.1" gives
            // "orders_1.1".
            Assert.Equal("orders_1.1", (string)Host.Result("ReleaseController", "DownReportFile", saved.ID)["Name"]);
        }

        [Fact]
        public void DeleteReortRemovesTheReportsWithWhatTheyComposeAndTheirPages()
        {
            // The second report is of type List, so the deletion covers both report types.
            long[] ids = { Reports.Upload("delete-a"), Reports.Upload("delete-b", "List") };
            var service = ServiceFactory.GetService<IReportInfoService>();
            // The version is read before the deletion so that its panel and data sets can be
            // looked up afterwards.
            var version = service.GetEntity(ids[0]).ReportVersions[0];
            Host.Result("ReleaseController", "DeleteReort", ids);
            Assert.All(ids, id => Assert.Null(service.GetEntity(id)));
            Assert.Null(ServiceFactory.GetService<IReportPanelService>().GetEntity(version.ReportPanel.ID));
            // The data sets are counted by their version's id; none may remain.
            var dataSets = new Criteria();
            dataSets.SetFilter(Filter.Equal("ReportVersion", version.ID));
            Assert.Equal(0, ServiceFactory.GetService<IReportDsService>().GetEntityListCount(dataSets));
            Assert.False(Reports.PageExists(ids[0]));
        }

        [Fact]
        public void ReportEnableTurnsTheFirstVersionOffAndOn()
        {
            long id = Reports.Upload("enable");
            // ReportEnable takes report ids and sets the flag on each report's first version.
            Host.Result("ReleaseController", "ReportEnable", new[] { id }, false);
            Assert.False((bool)Reports.Row(id)["v_Enable"]);
            Host.Result("ReleaseController", "ReportEnable", new[] { id }, true);
            Assert.True((bool)Reports.Row(id)["v_Enable"]);
        }

        [Fact]
        public void ReportEnable2UpdatesOnlyTheEnableOfAPartlyFilledVersion()
        {
            long id = Reports.Upload("enable2");
            // Called on a new controller instance with version ids rather than through the host.
            new Manager.ReleaseController().ReportEnable2(new[] { (long)Reports.Row(id)["v_ID"] }, false);
            var row = Reports.Row(id);
            Assert.False((bool)row["v_Enable"]);
            // The file name survives, so only the enable flag was written.
            Assert.Equal("sales.raq", (string)row["v_FileName"]);
        }

        [Fact]
        public void GetReportVersionNumberGivesTheNextMinorOrAfterX9TheNextMajor()
        {
            // The next version adds one to the minor part, "1.0" gives "1.1", except after a minor
            // part of 9, where it moves to the next major: "1.9" gives "2.0".
            Assert.Equal("1.1", (string)Host.Result("ReleaseController", "GetReportVersionNumber", Reports.Upload("version-a", "List", "1.0")));
            Assert.Equal("2.0", (string)Host.Result("ReleaseController", "GetReportVersionNumber", Reports.Upload("version-b", "List", "1.9")));
        }

        [Fact]
        public void ExistReportNameSeesOtherReportsOfTheFolderButNotTheReportItself()
        {
            long id = Reports.Upload("exists", "List", "1.0", "root.stock");
            // An id of 0 stands for a new report, so the stored report of the same name counts as
            // a clash.
            Assert.True((bool)Host.Result("ReleaseController", "ExistReportName", 0, "exists", "root.stock"));
            // Passing the report's own id leaves that report out, so its name is free for itself.
            Assert.False((bool)Host.Result("ReleaseController", "ExistReportName", id, "exists", "root.stock"));
            // The check is limited to the folder given, so the same name under root.sales is free.
            Assert.False((bool)Host.Result("ReleaseController", "ExistReportName", 0, "exists", "root.sales"));
        }

        [Fact]
        public void SystemArgsAreInsertedEditedAndDeletedWithTheirUsersNamesInTheGrid()
        {
            // InserSystemArgs answers the new record's id, which EditSystemArgs and DelSystemArgs
            // then use.
            long id = (long)Host.Result("ReleaseController", "InserSystemArgs", new JObject { { "Name", "args-year" }, { "Value", "2024" }, { "Remark", "year" } });
            // The edit sends only ID and Value and answers 1 here; Remark keeps "year", as the
            // grid row shows.
            Assert.Equal(1, (long)Host.Result("ReleaseController", "EditSystemArgs", new JObject { { "ID", id }, { "Value", "2025" } }));
            var grid = Reports.Grid("ReportSystemArgsQuery", 1, 0, Reports.Condition("Name", "=", "args-year"));
            var row = grid["Data"].Single();
            // c_Name and e_Name are the creating and the editing user's names.
            Assert.Equal(new[] { "2025", "year", "测试", "测试" }, new[] { (string)row["Value"], (string)row["Remark"], (string)row["c_Name"], (string)row["e_Name"] });
            Assert.Equal(1, (long)grid["TotalCount"]);
            Host.Result("ReleaseController", "DelSystemArgs", new[] { id });
            // After deletion, a query on the id yields an empty Data array.
            Assert.Empty(Reports.Grid("ReportSystemArgsQuery", 0, 0, Reports.Condition("ID", "=", id))["Data"]);
        }

        [Fact]
        public void RunSystemArgsAnswersTheScriptResult()
        {
            Assert.Equal("测试后台返回结果。", (string)Host.Result("ReleaseController", "RunSystemArgs"));
        }

        [Fact]
        public void TestUpdateTreeSetsNode10sStatusAndTestDeleteRemovesNoOne()
        {
            // TestUpdateTree sets the Status of folder 10 to 1 and leaves its FullCode and Name as
            // they were.
            Host.Result("QueryController", "TestUpdateTree");
            var node = Host.Result("ReleaseController", "GetFolderTree", "root").Single(n => (long)n["ID"] == 10);
            Assert.Equal(new object[] { 1L, "root.stock", "库存" }, new object[] { (long)node["Status"], (string)node["FullCode"], (string)node["Name"] });
            Host.Result("QueryController", "TestDelete");
            // User 1001 is still there and keeps its name after TestDelete.
            Assert.Equal("测试", ServiceFactory.GetService<VALRELIO.Org.Services.IUserService>().GetEntity(1001).Name);
        }

        [Fact]
        public void UploadTempReportFailsWhenTheReportServerDoesNotAnswer()
        {
            // The configured address is saved and restored in finally, so later tests reach the
            // report server again.
            string address = VALRELIOConfigurationManager.Get("ReportServerAddress");
            // Port 1 on the loopback address is used as an address where no report server answers.
            VALRELIOConfigurationManager.Set("ReportServerAddress", "http://127.0.0.1:1/report");
            try
            {
                var answer = Host.Call("ReleaseController", "UploadTempReport", Reports.File(Reports.Sales));
                Assert.Contains("TOMCAT_IS_NOT_START", (string)answer["errorCode"]);
            }
            finally { VALRELIOConfigurationManager.Set("ReportServerAddress", address); }
        }

        [Fact]
        public void UploadTempReportFailsWithTheServersMessageWhenTheTemplateDoesNotParse()
        {
            Host.StartReportServer();
            // "<report/>" lacks the dsJson and paramJson that Reports.Template writes, so the
            // server cannot parse it.
            var answer = Host.Call("ReleaseController", "UploadTempReport", Reports.File(Encoding.UTF8.GetBytes("<report/>")));
            Assert.Contains("RESOLVE_RAQ_IS_FAILE", (string)answer["errorCode"]);
            // The answer's message carries the report server's own text.
            Assert.Contains("The template does not parse", (string)answer["message"]);
        }
    }
}
