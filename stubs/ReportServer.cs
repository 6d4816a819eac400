// Report server stand-in (part 15 of shared/design.md): the servlet application that reads an
// uploaded template. HTTP on the ReportServerAddress: GET .../test.png answers 200; GET
// .../raqServlet?tempId=N reads row N of ReportTemp and tells the template's data sets and parameters.
using System;
using System.Net;
using System.Text;
using System.Threading;

namespace VALRELIO.ReportServer
{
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
                try { Answer(context); } catch (Exception) { context.Response.StatusCode = 500; }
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

        private static string ReadTemplate(long tempId) { throw new NotImplementedException(Pending.Store); }

        public void Dispose() { listener.Close(); }
    }
}
