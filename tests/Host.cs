// Test helper: calls the controllers as the host does, through the Direct router, against a fresh
// database file of its own and the metadata and schema copied beside the tests.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using VALRELIO.Runtime.Common.Context;
using VALRELIO.Runtime.Config;
using VALRELIO.Runtime.WebUI.Direct;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VALRELIO.Report.Tests
{
    public static class Host
    {
        private static int tid;
        public static readonly DirectRouter Router;

        static Host()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            string db = Path.Combine(Path.GetTempPath(), "report-tests-" + Guid.NewGuid().ToString("N") + ".db");
            VALRELIOConfigurationManager.Set("DatabaseFile", db);
            VALRELIOConfigurationManager.Set("SchemaFolder", Path.Combine(dir, "sql"));
            VALRELIOConfigurationManager.Set("MetadataFolder", Path.Combine(dir, "metadata"));
            VALRELIOConfigurationManager.Set("ReportServerAddress", "http://127.0.0.1:18093/report");
            VALRELIOConfigurationManager.Set("ReportAppName", "ReportServer");
            VALRELIOConfigurationManager.Set("DatabaseType", "Microsoft SQL Server");
            DataContextManager.SessionContext = new SessionContext { UserID = "1001", UserName = "测试" };
            Router = new DirectRouter(typeof(Manager.ReleaseController).Assembly);
        }

        private static VALRELIO.ReportServer.ReportServerStandIn reportServer;

        /// <summary>Starts the report server stand-in on the tests' address, once.</summary>
        public static void StartReportServer()
        {
            lock (Router)
                if (reportServer == null) reportServer = VALRELIO.ReportServer.ReportServerStandIn.Start(VALRELIOConfigurationManager.Get("ReportServerAddress"));
        }

        /// <summary>One request as the host reads it; the answer as the host writes it.</summary>
        public static JObject Call(string action, string method, params object[] data)
        {
            var request = new JObject { { "action", action }, { "method", method }, { "tid", ++tid },
                { "data", new JArray(data.Select(d => d == null ? JValue.CreateNull() : JToken.FromObject(d))) } };
            return Router.Route(request);
        }

        /// <summary>The result of a call that must succeed.</summary>
        public static JToken Result(string action, string method, params object[] data)
        {
            var answer = Call(action, method, data);
            Assert.True((string)answer["type"] == "rpc", (string)answer["message"]);
            return answer["result"];
        }
    }
}
