/*
 * Implements the report management operations behind the ReportInfo entity: staging an uploaded
 * template, saving and editing reports, downloading a stored version, toggling enablement and
 * deleting. An uploaded file is first stored as a ReportTemp row. That row's ID is sent to the
 * report web service's raqServlet, whose JSON reply lists the template's datasets and parameters,
 * and these become child rows of a ReportVersion. UploadReport and EditReport later load the
 * template bytes back from the temp row, save the report and delete the temp row. For reports
 * whose type name is "Query", a portal page is registered from the version's ReportPanel, and
 * deleting a report unregisters that page.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.IO;
using VALRELIO.Runtime.Common.Logging;
using VALRELIO.Runtime.Biz.Service;
using VALRELIO.Report.Manager.Entities;
using VALRELIO.Runtime.WebUI.Controllers;
using VALRELIO.Report.Facade;
using VALRELIO.Runtime.Common.Context;
using VALRELIO.Runtime.Biz.Query;
using VALRELIO.Runtime.Biz.Storage;
using VALRELIO.Runtime.Core.Databases;
using VALRELIO.Report.Facade.Services;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using VALRELIO.Runtime.Serialization.Json;
using VALRELIO.Runtime.EntityService;
using VALRELIO.Report.Biz;
using VALRELIO.Portal.Service;

namespace VALRELIO.Report.Manager.Services
{
    [VALRELIO.Runtime.Core.Loaders.Business("VALRELIO.Report.Manager.ReportInfo", VALRELIO.Runtime.Core.Loaders.MetadataRuntimeType.Generated)]
    public class ReportInfoService : AbstractReportInfoService
    {

        public const string REPORT_SERVER_ADDRESS = "ReportServerAddress";

        /// <summary>
        /// Per-instance logger; unlike TraceLog, it actually records messages.
        /// </summary>
        private IGTPLog log = VALRELIOLogManager.GetLogger<ReportInfoService>();

        #region 构造函数

        protected ReportInfoService() : base("VALRELIO.Report.Manager.ReportInfo")
        {
        }

        protected ReportInfoService(string entityName) : base(entityName)
        {
        }
        #endregion

        #region 功能方法

        /// <summary>
        /// Stages an uploaded file and returns an unsaved ReportVersion holding the temp row ID,
        /// the raw bytes, and the parsed datasets and parameters. UploadReport or EditReport later
        /// reads the content back through TempId and deletes the row.
        /// </summary>
        protected override ReportVersion UploadTempReport(VALRELIOHttpFile reportFile)
        {
            ReportVersion version = new ReportVersion();
            //临时表
            IReportTempService srvTemp = ServiceFactory.GetService<IReportTempService>();
            ReportTemp temp = new ReportTemp();
            byte[] contentByte = reportFile.Content;
            temp.TempContent = contentByte;
            //插入数据到数据库临时表中
            long id = srvTemp.InsertEntity(temp);
            version.TempId = id;
            version.Content = contentByte;
            #region 处理报表参数和数据集信息
            string jsonObj = string.Empty;
            string tomcatAddress = ReportHelper.ReportUrlAddress();
            // The server is probed before the real request, so an unreachable server is reported
            // as not started rather than as a failed request.
            if (!ValidatorTomcat())
            {
                ThrowHelper.ThrowTomcatIsNotStartException(this.GetType(), tomcatAddress);
            }
            try
            {
                jsonObj = doGetRequest(tomcatAddress + "/raqServlet?tempId=" + temp.ID);
                TraceLog("请求ReportTomcat返回的字符串：" + jsonObj);
                log.WriteTraceLog(LogLevel.Info, "请求ReportTomcat返回的字符串：" + jsonObj);
            }
            catch (Exception e)
            {
                // Any exception from the GET is wrapped here, including the WebException that
                // GetResponse raises for timeouts and error status codes.
                ThrowHelper.ThrowGetRequestException(e, this.GetType());
            }

            StringReader sr = new StringReader(jsonObj);
            JToken token = JToken.ReadFrom(new JsonTextReader(sr));

            // The reply must be a JSON object with a "success" field. Its value is turned into
            // text and parsed with bool.Parse, so "True" and "true" both pass, while a missing
            // field or non-boolean text throws.
            bool result = bool.Parse(((JValue)token["success"]).Value.ToString());

            List<ReportDs> listDs = null;
            List<ReportParam> listParam = null;
            if (result)
            {
                listDs = JSONHelper.DeserializeToObject<List<ReportDs>>(token["dsJson"]);//将Json字符串反序列化为数据集集合
                listParam = JSONHelper.DeserializeToObject<List<ReportParam>>(token["paramJson"]);//将Json字符串反序列化为报表参数集合
            }
            else
            {
                // On failure, the servlet's "msg" text is passed on as the reason.
                string msg = ((JValue)token["msg"]).Value.ToString();
                ThrowHelper.ThrowResolveRaqException(msg, this.GetType());
            }
            foreach (ReportDs ds in listDs)
            {
                // Each dataset and parameter is marked as created, so it is inserted together with
                // the version when the report is saved.
                ds.SetCreated();
                version.ReportDses.Add(ds);
            }
            foreach (ReportParam param in listParam)
            {
                param.SetCreated();
                version.ReportParams.Add(param);
            }
            #endregion
            return version;

        }

        /// <summary>
        /// Saves a new report from its first version, which must carry the TempId returned by
        /// UploadTempReport. The template bytes come from the temp row, the ReportInfo is inserted
        /// along with its version, and the temp row is removed whether or not the save succeeds.
        /// </summary>
        protected override long UploadReport(ReportInfo reportInfo)
        {
            TraceLog("管理报表界面=>上传报表模版开始");

            // Only the first version is used; an empty ReportVersions list throws here.
            ReportVersion reportVersion = reportInfo.ReportVersions[0];
            reportInfo.IsSystem = false;
            reportVersion.ReportInfo = reportInfo;
            reportInfo.CreateUser = ReportHelper.GetLoginUser();
            reportInfo.CreateTime = System.DateTime.Now;

            IReportTempService srvTemp = ServiceFactory.GetService<IReportTempService>();
            ReportTemp temp = new ReportTemp();
            temp.ID = reportVersion.TempId;
            // The temp entity is built with just its ID, and ExpandLobProperties loads only the
            // TempContent large-object column into it.
            EntityServiceUtils.ExpandLobProperties(srvTemp.DataSourceName, temp, new string[] { "TempContent" });

            try
            {
                //报表模版
                reportVersion.Content = temp.TempContent;
                reportVersion.SetCreated();

                // The insert must happen before menu registration, because the page code and URL
                // end with the new ID. For example, a PageCode of "RPT" and ID 42 give the page
                // code "RPT42".
                long reportInfoId = this.InsertEntity(reportInfo);
                // 启用时，向门户框架注册菜单，需要拿到创建的报参数菜单地址、简码等信息
                if (reportInfo.Type.Name == "Query")
                {
                    String pageCode = reportVersion.ReportPanel.PageCode + reportInfoId;//前端页请面作菜单代码
                    String url = reportVersion.ReportPanel.MenuUrl + reportInfoId;//获得菜单url
                    String menuName = reportVersion.ReportPanel.MenuName;   //获得菜单名称
                    String fullCode = reportVersion.ReportPanel.MoudleFullCode;//获得菜单简码
                    RegisterPage(url, fullCode, pageCode, menuName);
                }

                TraceLog("管理报表界面=>上传报表模版结束");
                return reportInfoId;
            }
            finally
            {
                //删除ReportTemp中保存的报表模版
                srvTemp.DeleteEntity(reportVersion.TempId);
            }

        }

        /// <summary>
        /// Updates an existing report from its first version. A non-zero TempId means a new
        /// template was staged: its content replaces the stored one, its datasets and parameters
        /// are marked as created, the temp row is deleted, and the save goes through
        /// IReportServiceService.EditReport. A TempId of 0 means only the metadata changed, so
        /// SaveChanges is used. Query reports are re-registered in the portal in both cases.
        /// </summary>
        protected override void EditReport(ReportInfo reportInfo)
        {
            ReportVersion reportVersion = reportInfo.ReportVersions[0];
            reportInfo.IsSystem = false;
            reportVersion.ReportInfo = reportInfo;
            // Marks the version for update rather than insert.
            reportVersion.SetModified();
            reportVersion.EditUser = ReportHelper.GetLoginUser();
            reportVersion.EditTime = System.DateTime.Now;



            if (reportVersion.TempId != 0)
            {
                IReportTempService srvTemp = ServiceFactory.GetService<IReportTempService>();
                ReportTemp temp = new ReportTemp();
                temp.ID = reportVersion.TempId;
                EntityServiceUtils.ExpandLobProperties(srvTemp.DataSourceName, temp, new string[] { "TempContent" });

                reportVersion.Content = temp.TempContent;
                try
                {
                    foreach (ReportDs item in reportVersion.ReportDses)
                    {
                        // These are the datasets and parameters parsed at staging time, so all of
                        // them are marked as new rows.
                        item.SetCreated();
                    }
                    foreach (ReportParam item in reportVersion.ReportParams)
                    {
                        item.SetCreated();
                    }
                }
                finally
                {
                    // Runs before the save below, so if srv.EditReport fails the staged row is
                    // already gone; the content has been copied into the version by then.
                    srvTemp.DeleteEntity(reportVersion.TempId);
                }

                VALRELIO.Report.Facade.Services.IReportServiceService srv = ServiceFactory.GetService<VALRELIO.Report.Facade.Services.IReportServiceService>();
                srv.EditReport(reportInfo);
            }
            else
            {
                IReportInfoService srvReportinfo = ServiceFactory.GetService<IReportInfoService>();
                srvReportinfo.SaveChanges(reportInfo);
            }
            {
                {
                    {
                        {
                            // 修改前台报表菜单显示名称,将重新给菜单取名
                            if (reportInfo.Type.Name == "Query")
                            {
                                // Rebuilds the same page code and URL that UploadReport used, from
                                // the panel and the existing report ID. Because RegisterPage
                                // replaces an existing page, a changed menu name takes effect.
                                String pageCode = reportVersion.ReportPanel.PageCode + reportInfo.ID;//前端页请面作菜单代码
                                String url = reportVersion.ReportPanel.MenuUrl + reportInfo.ID;//获得菜单url
                                String menuName = reportVersion.ReportPanel.MenuName;   //获得菜单名称
                                String fullCode = reportVersion.ReportPanel.MoudleFullCode;//获得菜单简码
                                RegisterPage(url, fullCode, pageCode, menuName);
                            }
                        }
                    }
                }
            }
        }

        protected override bool DownloadReport(long reportInfoId)
        {
            // Always returns true without reading the report.
            return true;
        }

        /// <summary>
        /// Builds a download file for one stored version. The name is the stored file name without
        /// its last extension, plus "_" and the version; for example, "sales.raq" with version 3
        /// gives "sales_3". A file name with no dot makes LastIndexOf return -1, and Substring then
        /// throws.
        /// </summary>
        protected override VALRELIOHttpFile PrivateDown(long reportVersionId)
        {
            IReportVersionService version_srv = ServiceFactory.GetService<IReportVersionService>();
            ReportVersion version = version_srv.GetVersion(reportVersionId);
            VALRELIO.Runtime.WebUI.Controllers.VALRELIOHttpFile file = new VALRELIOHttpFile();
            file.Name = version.FileName.Substring(0, version.FileName.LastIndexOf('.')) + "_" + version.Version;
            file.ExtendName = "raq";
            file.MimeType = "raq";
            file.IsDownload = true;
            file.Content = version.Content;
            return file;
        }

        /// <summary>
        /// Enablement is stored on the first version only. If the flag already matches the request,
        /// nothing is saved and 1 is returned; otherwise the flag is changed and SaveChanges'
        /// result is returned.
        /// </summary>
        protected override long ReportEnable(long reportId, bool isEnable)
        {
            IReportInfoService srv = ServiceFactory.GetService<IReportInfoService>();
            VALRELIO.Report.Manager.Entities.ReportInfo info = srv.GetEntity(reportId);
            VALRELIO.Report.Manager.Entities.ReportVersion version = info.ReportVersions[0];

            if (version.Enable == isEnable)
            {
                return 1L;
            }

            version.Enable = isEnable;

            return srv.SaveChanges(info);
        }

        protected override int DeleteEntity(KeyCriteria<long> key)
        {
            ReportInfo info = this.GetEntity(key);
            // The page is unregistered by the first version's panel page code plus the report ID,
            // the same code RegisterPage used.
            if (info.ReportVersions.Count > 0 && info.ReportVersions[0].ReportPanel != null)
            {
                try
                {
                    UnRegisterPage(info.ReportVersions[0].ReportPanel.PageCode + key.Key);
                }
                catch (Exception e)
                {
                    // A portal failure is logged and does not stop the report from being deleted.
                    log.WriteExceptionLog(e, "删除报表时，调用门户接口反注册菜单时出错。记录异常信息，继续删除报表。");
                }
            }
            return base.DeleteEntity(key);
        }

        #endregion

        #region 私有，辅助方法
        /// <summary>
        /// 报表框架注册页面
        /// </summary>
        /// <param name="url">前端页面url</param>
        /// <param name="fullCode">前端页面菜单简码</param>
        /// <param name="pageCode">页面代码</param>
        /// <param name="menuName">页面名称</param>
        /// <returns></returns>
        private bool RegisterPage(string url, string fullCode, string pageCode, string menuName)
        {
            // Any existing page with this code is unregistered first, so registering the same
            // report again replaces its URL, module code and name.
            IPageService srvPage = PortalServiceFactory.GetService<IPageService>();
            //先反注册，再注册
            if (srvPage.IsExistPage(pageCode))
            {
                srvPage.UnRegisterPage(new String[] { pageCode });
            }
            PageInfo info = new PageInfo();
            info.BizFullCode = fullCode;
            info.Url = url;
            info.PageCode = pageCode;

            VALRELIO.Runtime.Metadata.Model.IMultilingualField pageName = new VALRELIO.Runtime.Metadata.Model.MultilingualField();
            // The name and the description both get the menu name, stored only under the current
            // thread culture.
            pageName.SetValue(System.Globalization.CultureInfo.CurrentCulture, menuName);
            info.PageName = pageName;

            VALRELIO.Runtime.Metadata.Model.IMultilingualField desc = new VALRELIO.Runtime.Metadata.Model.MultilingualField();
            desc.SetValue(System.Globalization.CultureInfo.CurrentCulture, menuName);
            info.PageDescription = desc;

            IList<PageInfo> pageInfos = new List<PageInfo>();
            pageInfos.Add(info);
            return srvPage.RegisterPage(pageInfos);
        }

        /// <summary>
        /// 报表框架反注册页面
        /// </summary>
        /// <param name="pageCode"></param>
        /// <returns></returns>
        private bool UnRegisterPage(string pageCode)
        {
            IPageService srvPage = PortalServiceFactory.GetService<IPageService>();
            return srvPage.UnRegisterPage(new String[] { pageCode });
        }

        /// <summary>
        /// Fills a version with content, the current editor and the current time. It then asks the
        /// report servlet for the datasets and parameters of the given temp row, following the same
        /// steps as UploadTempReport.
        /// </summary>
        private void CreateReportVersion(ReportVersion version, byte[] contentByte, ReportTemp reportTemp)
        {
            version.Content = contentByte;
            version.EditUser = ReportHelper.GetLoginUser();
            version.EditTime = System.DateTime.Now;

            #region 处理报表参数和数据集信息
            string jsonObj = string.Empty;
            string tomcatAddress = ReportHelper.ReportUrlAddress();
            if (!ValidatorTomcat())
            {
                ThrowHelper.ThrowTomcatIsNotStartException(this.GetType(), tomcatAddress);
            }
            try
            {
                // Unlike UploadTempReport, the servlet reply is not logged here.
                jsonObj = doGetRequest(tomcatAddress + "/raqServlet?tempId=" + reportTemp.ID);
            }
            catch (System.Exception we)
            {
                ThrowHelper.ThrowGetRequestException(we, this.GetType());
            }

            StringReader sr = new StringReader(jsonObj);
            JToken token = JToken.ReadFrom(new JsonTextReader(sr));

            bool result = bool.Parse(((JValue)token["success"]).Value.ToString());

            List<ReportDs> listDs = null;
            List<ReportParam> listParam = null;

            if (result)
            {
                listDs = JSONHelper.DeserializeToObject<List<ReportDs>>(token["dsJson"]);//将Json字符串反序列化为数据集集合
                listParam = JSONHelper.DeserializeToObject<List<ReportParam>>(token["paramJson"]);//将Json字符串反序列化为报表参数集合
            }
            else
            {
                string msg = ((JValue)token["msg"]).Value.ToString();
                ThrowHelper.ThrowResolveRaqException(msg, this.GetType());
            }

            foreach (ReportDs ds in listDs)
            {
                ds.SetCreated();
                version.ReportDses.Add(ds);
            }
            foreach (ReportParam param in listParam)
            {
                param.SetCreated();
                version.ReportParams.Add(param);
            }
            #endregion
        }

        /// <summary>
        /// Requests test.png from the report server with the current time as a query value. Any
        /// WebException, such as a connection failure, timeout or error status, counts as not
        /// running; other exception types propagate to the caller.
        /// </summary>
        private bool ValidatorTomcat()
        {
            try
            {
                doGetRequest(ReportHelper.ReportUrlAddress() + "/test.png?dt=" + System.DateTime.Now);
                return true;
            }
            catch (WebException)
            {
                return false;
            }

        }

        /// <summary>
        /// Plain GET with a 20,000 ms timeout that reads the whole body as UTF-8 text. GetResponse
        /// throws for network errors, timeouts and non-success status codes, so callers see
        /// failures as exceptions, never as a status value.
        /// </summary>
        private string doGetRequest(string url)
        {
            String jsonCol = String.Empty;
            HttpWebRequest myRequest = (HttpWebRequest)WebRequest.Create(url);
            myRequest.Timeout = 20000;
            myRequest.Method = "GET";
            myRequest.ContentType = "application/x-www-form-urlencoded";
            using (HttpWebResponse response = (HttpWebResponse)myRequest.GetResponse())
            using (StreamReader streamReader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                jsonCol = streamReader.ReadToEnd();
            }
            return jsonCol;
        }
        #endregion


        /// <summary>
        /// Empty body: messages passed here are not written anywhere.
        /// </summary>
        protected void TraceLog(string msg)
        {
        }


    }
}
