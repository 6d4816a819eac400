// The example host: does the platform's part of loading the module's controllers and calling them.
// Reads Ext Direct requests from standard input, one JSON object a line, and writes one answer a line.
using System;
using System.Configuration;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VALRELIO.Runtime.Common.Context;
using VALRELIO.Runtime.Config;
using VALRELIO.Runtime.WebUI.Direct;

namespace ReportHost
{
    /// <summary>
    /// Copies every App.config setting into VALRELIOConfigurationManager, turning the path settings
    /// into absolute paths under the program's base directory, and sets the session user from that
    /// copy. It then answers each non-blank input line through the router, inside the scope that
    /// Start opens. The copying must come first, because the session user and the
    /// ReportServerAddress passed to Start are read back from the copied settings.
    /// </summary>
    public static class Program
    {
        private static readonly string[] PathSettings = { "DatabaseFile", "SchemaFolder", "MetadataFolder" };

        public static int Main(string[] args)
        {
            foreach (string key in ConfigurationManager.AppSettings.AllKeys)
            {
                string value = ConfigurationManager.AppSettings[key];
                // Path.Combine returns value unchanged when it is already rooted, so only relative
                // paths are moved under BaseDirectory.
                if (Array.IndexOf(PathSettings, key) >= 0) value = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, value);
                VALRELIOConfigurationManager.Set(key, value);
            }
            DataContextManager.SessionContext = new SessionContext { UserID = VALRELIOConfigurationManager.Get("SessionUserID"), UserName = VALRELIOConfigurationManager.Get("SessionUserName") };
            // The ReleaseController type only picks the assembly whose controllers the router
            // serves.
            var router = new DirectRouter(typeof(VALRELIO.Report.Manager.ReleaseController).Assembly);
            // The object Start returns is disposed only after the input loop ends.
            using (VALRELIO.ReportServer.ReportServerStandIn.Start(VALRELIOConfigurationManager.Get("ReportServerAddress")))
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                {
                    if (line.Trim().Length == 0) continue;
                    JObject answer;
                    // Only a JsonException from a malformed line becomes an exception answer, and
                    // the loop goes on. Any other exception from Route is not caught and ends the
                    // program.
                    try { answer = router.Route(JObject.Parse(line)); }
                    catch (JsonException e) { answer = new JObject { { "type", "exception" }, { "message", e.Message } }; }
                    Console.Out.WriteLine(answer.ToString(Formatting.None));
                    // Flushing after each answer lets a caller that waits for one reply per line
                    // read it before sending the next line.
                    Console.Out.Flush();
                }
            }
            return 0;
        }
    }
}
