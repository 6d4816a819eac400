/*
 * Static helpers shared by the report services. They read the logged-in user from the session
 * context, look up the report web service address through the access gate, and map the default
 * database provider's type name to a NativeDb value. When the user or the address is missing,
 * GetLoginUser and ReportUrlAddress hand the failure to ThrowHelper instead of quietly returning
 * an empty value.
 */
using System;
using System.Collections.Generic;
using System.Web;
using VALRELIO.Runtime.Biz.Extension;
using VALRELIO.Org.Entities;
using VALRELIO.Org.Biz;
using VALRELIO.Runtime.Common.Logging;
using VALRELIO.Runtime.Biz.Service;
using System.Data.SqlClient;
using VALRELIO.Runtime.Common.Context;
using VALRELIO.Runtime.Core.Databases;
using VALRELIO.Runtime.GSql.Client;
using VALRELIO.Services.AccessGate.Api;

namespace VALRELIO.Report.Biz
{
    class ReportHelper
    {
        /// <summary>
        /// Shared by all calls; ReportUrlAddress uses it to trace the address it resolved.
        /// </summary>
        private static IGTPLog log = VALRELIOLogManager.GetLogger(typeof(ReportHelper));

        /// <summary>
        /// 获得当前登录用户
        /// </summary>
        /// <returns></returns>
        public static User GetLoginUser()
        {
            SessionContext context = DataContextManager.SessionContext;
            User user = new User();
            // A user is filled in only when a session exists and carries a user ID. int.Parse
            // means a non-numeric ID raises a FormatException here.
            if (context != null && context.UserID != null)
            {
                user.UserId = int.Parse(context.UserID);
                user.Name = context.UserName;
            }
            else
            {
                // With no session or no user ID, the failure goes to ThrowHelper rather than
                // producing a guest user.
                ThrowHelper.ThrowReportException("当前请求没有登录用户", typeof(ReportHelper));
            }
            return user;
        }

        public static string ReportUrlAddress()
        {
            String ipAddress = "";

            IpPort ipPort = new IpPort();

            // Asks the access gate for the report service's known addresses on the current network
            // type.
            System.Collections.Generic.List<VALRELIO.Services.AccessGate.Api.IpPort> listIpPort = AccessGateServiceProvider.Instance.GetWellKnownServiceAddr(WellKnownService.VALRELIOReport, AccessGateServiceProvider.Instance.CurrentNetType);

            // Only the first entry is used, so when several are returned the list order decides
            // which server is called.
            if (listIpPort.Count > 0)
            {
                ipAddress = listIpPort[0].AbsoluteUri.AbsoluteUri;
            }

            // Covers both an empty address list and a first entry whose URI text is empty.
            if (String.IsNullOrEmpty(ipAddress))
            {
                ThrowHelper.ThrowReportServerAddressNotExistException(typeof(ReportHelper));
            }
            log.WriteTraceLog(LogLevel.Debug, "请求的报表web服务地址：[" + ipAddress + "]");
            return ipAddress;
        }

        /// <summary>
        /// 获得报表数据库访问接口
        /// </summary>
        /// <returns></returns>
        public static NativeDb GetNativeDb()
        {
            IGTPDbProvider provider = VALRELIODbProviderFactory.GetDbProvider("default");
            string dbProviderName = provider.DatabaseType;

            // Starts as VisualFoxPro. Only the exact, case-sensitive names "Microsoft SQL Server"
            // and "Oracle" switch it, so an empty or any other provider type keeps this default.
            NativeDb nativeDb = NativeDb.VisualFoxPro;
            if (!String.IsNullOrEmpty(dbProviderName))
            {
                if (dbProviderName == "Microsoft SQL Server")
                {
                    nativeDb = NativeDb.Sqlsvr;
                }
                else if (dbProviderName == "Oracle")
                {
                    nativeDb = NativeDb.Oracle;
                }
            }
            return nativeDb;
        }

        private static Dictionary<string, string> ipAddressDict = new Dictionary<string, string>();
    }
}
