/*
 * Provides controller helpers for reports: a reachability check against the report server, a
 * lookup of the logged-in user and a synchronous HTTP GET that returns the response body as text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using Map = System.Collections.IDictionary;
using VALRELIO.Org.Biz;
using VALRELIO.Runtime.WebUI.Controllers;
using VALRELIO.Runtime.Common.Context;
using VALRELIO.Auth.Permission;
using VALRELIO.Runtime.GSql;
using VALRELIO.Org.Entities;
using VALRELIO.Runtime.Common;
using VALRELIO.Report.Biz;

namespace VALRELIO.Report
{
    public class ReportController : UIController
    {
        public const string REPORT_SERVER_ADDRESS = "ReportServerAddress";
        public bool ValidatorTomcat()
        {
            try
            {
                // The current time is appended as a query value, so the URL changes over time. The
                // body is thrown away, and the result depends only on whether the request
                // completes or raises a WebException.
                doGetRequest(ReportHelper.ReportUrlAddress() + "/test.png?dt=" + DateTime.Now);
                return true;
            }
            catch (WebException)
            {
                return false;
            }
        }
        protected User GetLoginUser()
        {
            return ReportHelper.GetLoginUser();
        }

     
        protected string doGetRequest(String url)
        {
            String body = String.Empty;
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
            // A 20-second timeout; expiry, connection failures and error status codes all raise
            // WebException from GetResponse.
            request.Timeout = 20000;
            request.Method = "GET";
            request.ContentType = "application/x-www-form-urlencoded";
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader sr = new StreamReader(response.GetResponseStream(), System.Text.Encoding.UTF8))
            {
                // The body is decoded as UTF-8, whatever charset the server declares.
                body = sr.ReadToEnd();
            }
            return body;
        }

        protected void TraceLog(String msg)
        {
        }
    }
}
