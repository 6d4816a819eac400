// Report server stand-in (part 15 of shared/design.md): the servlet application that reads an
// uploaded template. HTTP on the ReportServerAddress: GET .../test.png answers 200; GET
// .../raqServlet?tempId=N reads row N of ReportTemp and tells the template's data sets and parameters.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Mono.Data.Sqlite;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VALRELIO.Runtime.Core.Databases;

namespace VALRELIO.ReportServer
{
    /// <summary>
    /// An HttpListener on the address's path is served by a background thread until Dispose closes
    /// it. GET test.png answers an empty body typed as PNG. raqServlet reads ReportTemp.TempContent
    /// for tempId as UTF-8 JSON and answers its dsJson and paramJson lists, each of which is empty
    /// when absent. Any other name answers 404, and a thrown error answers 500.
    /// </summary>
    public class ReportServerStandIn : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string path;

        private ReportServerStandIn(string address)
        {
            var uri = new Uri(address.TrimEnd('/') + "/");
            path = uri.AbsolutePath;
            listener.Prefixes.Add(uri.GetLeftPart(UriPartial.Authority) + path);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>Listens on the address (its path is the application's root) until disposed.</summary>
        public static ReportServerStandIn Start(string address) { return new ReportServerStandIn(address); }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); } catch (Exception) { return; }
                try { Answer(context); }
                catch (Exception e) { context.Response.StatusCode = 500; Console.Error.WriteLine("Report server stand-in: " + e); }
                context.Response.Close();
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string name = context.Request.Url.AbsolutePath.Substring(path.Length);
            string body;
            if (name == "test.png") body = "";
            else if (name == "raqServlet") body = ReadTemplate(long.Parse(context.Request.QueryString["tempId"]));
            else { context.Response.StatusCode = 404; return; }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.ContentType = name == "test.png" ? "image/png" : "application/json; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>The template's data sets and parameters, from the ReportTemp row read straight from the
        /// database file; {"success":false,"msg":...} when the row is missing or its content does not parse.</summary>
        private static string ReadTemplate(long tempId)
        {
            byte[] content;
            using (var connection = SqliteDatabase.Open())
            using (var command = new SqliteCommand("SELECT TempContent FROM ReportTemp WHERE ID = @id", connection))
            {
                command.Parameters.Add(new SqliteParameter("@id", tempId));
                content = command.ExecuteScalar() as byte[];
            }
            JObject answer;
            if (content == null) answer = Failure("No template with tempId " + tempId);
            else
            {
                try
                {
                    var template = JToken.Parse(Encoding.UTF8.GetString(content)) as JObject;
                    if (template == null) answer = Failure("The template is not a JSON object");
                    else answer = new JObject { { "success", true }, { "dsJson", List(template, "dsJson") }, { "paramJson", List(template, "paramJson") } };
                }
                catch (JsonException e) { answer = Failure("The template does not parse: " + e.Message); }
                catch (InvalidDataException e) { answer = Failure(e.Message); }
            }
            return answer.ToString(Formatting.None);
        }

        private static JArray List(JObject template, string name)
        {
            var token = template[name];
            if (token == null || token.Type == JTokenType.Null) return new JArray();
            var list = token as JArray;
            if (list == null || list.Any(t => t.Type != JTokenType.Object)) throw new InvalidDataException("The template's " + name + " is not a list of objects");
            return list;
        }

        private static JObject Failure(string message) { return new JObject { { "success", false }, { "msg", message } }; }

        public void Dispose() { listener.Close(); }
    }
}
