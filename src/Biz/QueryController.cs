/*
 * Exposes UI actions that look up report definitions and turn a report's enabled version into a
 * launch target, either a list of key/value arguments or a URL. showReportByEntity and GetUrl both
 * load a ReportInfo and pick its first enabled ReportVersion. They then build one QueryParameter
 * per data set and hand the array to the report service for a numeric query key. The file name,
 * query key and report id are then encrypted and sent next to a time key. Failures the client can
 * handle come back as an error code, and the rest go to ThrowHelper. The other actions pass
 * straight through to services, or seed and touch test data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using VALRELIO.Runtime.WebUI.Direct;
using VALRELIO.Runtime.WebUI.Query;
using VALRELIO.Report.Manager.Entities;
using System.Text;
using VALRELIO.Report.Manager.Services;
using VALRELIO.Runtime.Common.Context;
using VALRELIO.Runtime.Biz.Query;
using VALRELIO.Report.Facade.Services;
using VALRELIO.Runtime.Biz.Service;
using VALRELIO.Runtime.WebUI.Controllers;
using VALRELIO.Runtime.Common.Logging;
using System.Linq;
using VALRELIO.Report.Facade.Entities;
using VALRELIO.Report.Test.Entities;
using VALRELIO.Report.Test.Services;
using VALRELIO.Report.Biz.Facade;
using VALRELIO.Runtime.Core.Loaders;
using System.Web;

namespace VALRELIO.Report.Biz {

     [Version("1.0.0.0")]
     [Business("VALRELIO.Report.Facade.Controller", MetadataRuntimeType.Content)] 
     [Generated]
    public class QueryController : ReportController {
        /// <summary>
        /// Used for the error logs in showReportByEntity and the trace output of GetUrl and
        /// GetFrameUrl.
        /// </summary>
        private IGTPLog log = VALRELIOLogManager.GetLogger<QueryController>();

        /// <summary>
        /// These keys name the values both in the TextArg list from showReportByEntity and in the
        /// query string built by GetUrl, so changing one renames that value in both outputs.
        /// </summary>
        private const string QUERY_SQL_KEY = "querySqlKey";
        /// <summary>
        /// Appended after the report address and the app name in GetUrl to form the page path.
        /// </summary>
        private const string SHOWREPORT_JSP_PATH = "/reportJsp/showReport.jsp";
        private const string REPORT_ID = "reportId";
        private const string TIME_KEY = "ct";
        private const string RAQ = "raq";
        private const string URL_KEY = "url";


        [UIAction]
        public string GetSemanticXmls(Facade.XmlConfig.VALRELIODataSet[] keys) {
            // Forwards the data sets unchanged to the report service, which is resolved again on
            // each call.
            IReportServiceService service = ServiceFactory.GetService<IReportServiceService>();
            return service.GetSemanticXmls(keys);
        }

        /// <summary>
        /// 获取指定业务构件的Metadata目录树
        /// </summary>
        [UIAction]
        public string GetMetadataTree() {
            IReportServiceService service = ServiceFactory.GetService<IReportServiceService>();
            // Always asks with an empty argument; the service implementation decides what tree
            // that yields.
            return service.GetMetadataTree("");
        }

        /// <summary>
        /// 获取命名Sql语句。包含sql 和parser两种格式
        /// </summary>
        [UIAction]
        public string GetNamedSql(string fullName, string args) {
            IReportServiceService service = ServiceFactory.GetService<IReportServiceService>();
            // Both strings go unchanged to the service's GetNameSql.
            return service.GetNameSql(fullName, args);
        }

        /// <summary>
        /// 获取报表类型的树
        /// </summary>
        [UIAction]
        public string GetMetadataPropertyTree(string fullName, string dsType) {
            IReportServiceService service = ServiceFactory.GetService<IReportServiceService>();
            return service.GetMetadataPropertyTree(fullName, dsType);
        }

       

        /// <summary>
        /// 获取报表清单，允许通过制定父类路径的方式获取指定目录下的报表。
        /// </summary>
        [UIAction]
        public IList GetReportList(string bizCompCode, string type, string[] extends) {
            RequestContext context = DataContextManager.RequestContext;
            IReportInfoService service = ServiceFactory.GetService<IReportInfoService>();
            Criteria criteria = new Criteria();
            // A null bizCompCode falls back to the business component of the current request, so
            // callers can list their own component's reports without naming it.
            Filter parentFilter = Filter.Equal("tree_FullCode", bizCompCode == null ? context.BizComponentName : bizCompCode);
            Filter typeFilter = Filter.Equal("Type", ReportType.Parser(type));
            Filter extendFilter = null;
            // Only enabled reports are ever listed.
            Filter enableFilter = Filter.Equal("v_Enable", true);
            // extends is read without a null check, so callers pass an array, possibly empty. Up
            // to three entries map by position to Extend1, Extend2 and Extend3, and entries past
            // the third are ignored. For example {"a","b"} requires Extend1 == "a" and Extend2 ==
            // "b".
            if (extends.Length > 0) {
                extendFilter = Filter.Equal("Extend1", extends[0]);
            }
            if (extends.Length > 1) {
                // extendFilter is already non-null here, because a length above 1 means the first
                // branch ran.
                extendFilter &= Filter.Equal("Extend2", extends[1]);
            }
            if (extends.Length > 2) {
                extendFilter &= Filter.Equal("Extend3", extends[2]);
            }
            // With an empty extends array no extension filter is applied at all.
            if (extendFilter != null) {
                criteria.SetFilter(parentFilter & typeFilter & extendFilter & enableFilter);
            }
            else {
                criteria.SetFilter(parentFilter & typeFilter & enableFilter);
            }
            // The entity list comes from the query service registered under this name, using the
            // criteria built above.
            IQueryService queryService = ServiceFactory.GetService("VALRELIO.Report.Manager.ReportQuery") as IQueryService;
            return queryService.GetEntityList(criteria);
        }

        /// <summary>
        /// Sent as the fixed height parameter in the URL that GetUrl builds.
        /// </summary>
        private const int HEIGHT = 500;

        /// <summary>
        /// 设计时报表运行接口
        /// </summary>
        [UIAction]
        public IList<TextArg> showReportByEntity(long reportId, object entityKeyValue, List<QueryPlan> planList, List<TextArg> args) {
            // 重新查询报表
            IReportInfoService reportInfoService = ServiceFactory.GetService<IReportInfoService>();
            ReportInfo report = reportInfoService.GetEntity(reportId);
            
            ReportVersion version = null;
            // Validate sets version by ref to the first enabled version. A non-null result is a
            // one-element error-code array returned to the caller unchanged, so version is only
            // read after this check.
            TextArg[] validateRtn = Validate(reportId, reportInfoService, report, ref version);
            if (validateRtn != null) { return validateRtn; }
            string raq = version.FileName;

            IList<ReportDs> reportDses = version.ReportDses;
            // Reports without data sets are rejected before any parameters are built.
            if (reportDses.Count == 0) {
                ThrowHelper.ThrowReportDsIsNullException(report.Name, typeof(QueryController));
            }
            IList<QueryParameter> parameterList = new List<QueryParameter>();
            foreach (ReportDs rds in reportDses) {
                // 1.如果是查询模型，找到计划列表中对应的plan并生成QueryParameter对象
                if (rds.DsType == DsType.query) {
                    // Remembering the count lets the code detect afterwards whether any plan
                    // matched this data set.
                    int before = parameterList.Count;
                    // Collects every plan's QueryEntity, each followed by a space, only for the
                    // message when nothing matches.
                    StringBuilder sb = new StringBuilder();
                    if (planList != null) {
                        foreach (QueryPlan plan in planList) {
                            sb.Append(plan.QueryEntity);
                            sb.Append(" ");
                            // Matching is exact string equality between QueryEntity and the data
                            // set's FullName, and each matching plan adds its own parameter.
                            // Example: plans for A and B with data set A give one parameter, and
                            // sb reads "A B ".
                            if (plan.QueryEntity == rds.FullName) {
                                QueryParameter parameter = new QueryParameter();
                                parameter.ReportDs = rds;
                                parameter.Criteria = new CriteriaBuilder(plan).ToCriteria();
                                parameter.BizCompName = DataContextManager.RequestContext.BizComponentName;
                                // InternalArgs runs per parameter, so each parameter gets its own
                                // list with the user name and date appended.
                                parameter.TextArgs = InternalArgs(args);
                                parameterList.Add(parameter);
                            }
                        }
                    }
                    else {
                        // A query data set with a null planList is logged and then passed to
                        // ThrowHelper.
                        log.WriteSystemLog(LogLevel.Error, m => m("当前报表[{0}]查询出错，参数[{1}]不应该为null", report.Name, "planList"));
                        ThrowHelper.ThrowReportPrintArgErrorException(report.Name, "planList");
                    }
                    // No plan matched this query data set: the collected entity names are logged
                    // and reported.
                    if (parameterList.Count == before) {
                        log.WriteSystemLog(LogLevel.Error, m => m("当前报表[{0}]数据集与参数传递的查询实体[{1}]不匹配", report.Name, sb.ToString()));
                        ThrowHelper.ThrowReportQueryEntityIsNotFoundException(report.Name, sb.ToString());
                    }
                }
                // 2.如果是实体，直接组装QueryParameter对象
                else if (rds.DsType == DsType.entity || rds.DsType == DsType.childEntity) {
                    QueryParameter p = new QueryParameter();
                    p.ReportDs = rds;
                    // Entity and child-entity data sets carry entityKeyValue unchanged and get no
                    // Criteria.
                    p.EntityKeyValue = entityKeyValue;
                    p.BizCompName = DataContextManager.RequestContext.BizComponentName;
                    p.TextArgs = InternalArgs(args);
                    parameterList.Add(p);
                }
                // 3.如果是sql，直接组装QueryParameter对象
                else if (rds.DsType == DsType.sql || rds.DsType == DsType.statement) {
                    // SQL and statement data sets get neither a Criteria nor an entity key, only
                    // the component name and args.
                    QueryParameter p = new QueryParameter();
                    p.ReportDs = rds;
                    p.BizCompName = DataContextManager.RequestContext.BizComponentName;
                    p.TextArgs = InternalArgs(args);
                    parameterList.Add(p);
                }
                else {
                    // Any other DsType is logged and reported as a print error.
                    log.WriteSystemLog(LogLevel.Error, string.Format("报表[{0}]打印时出错。组装数据源时遇到未知的数据类型[{1}]", report.Name, rds.DsType.ToString()));
                    ThrowHelper.ThrowReportPrintErrorException(report.Name, rds.DsType.ToString());
                }
            }

            // 生成查询键
            IReportServiceService reportService = ServiceFactory.GetService<IReportServiceService>();
            // The whole parameter array is exchanged for a numeric key, so only the key, not the
            // parameters, travels in the returned arguments.
            long querySqlKey = reportService.GetQueryKey(parameterList.ToArray());

            // 设置html的url和param
            IList<TextArg> urlAndParams = new List<TextArg>();

            // Entries are added in the order raq, querySqlKey, ct, reportId, url. Only the file
            // name, query key and report id are encrypted. t is replaced by a new instance before
            // each entry, because reusing one instance would put the same object in the list five
            // times.
            TextArg t = new TextArg();
            t.Key = RAQ;
            t.Value = SecretHelper.Encrypt(raq);
            urlAndParams.Add(t);

            t = new TextArg();
            t.Key = QUERY_SQL_KEY;
            t.Value = SecretHelper.Encrypt(querySqlKey.ToString());
            urlAndParams.Add(t);

            t = new TextArg();
            t.Key = TIME_KEY;
            // The time key comes from SecretHelper and is added without further encryption.
            t.Value = SecretHelper.GetTimeKey();
            urlAndParams.Add(t);

            t = new TextArg();
            t.Key = REPORT_ID;
            t.Value = SecretHelper.Encrypt(reportId.ToString());
            urlAndParams.Add(t);

            t = new TextArg();
            t.Key = URL_KEY;
            VALRELIO.Runtime.Config.Runtime.SystemConfigSection system = VALRELIO.Runtime.Config.VALRELIOConfigurationManager.GetSection<VALRELIO.Runtime.Config.Runtime.SystemConfigSection>();
            // url carries the plain report server address, without the app name and page path that
            // GetUrl appends.
            String path = ReportHelper.ReportUrlAddress();
            
            t.Value = path;
            urlAndParams.Add(t);

            TraceLog("报表打印结束");
            return urlAndParams;
        }

        /// <summary>
        /// Checks run in order and stop at the first failure. A null report goes to ThrowHelper,
        /// and a failed ValidatorTomcat check returns the server-not-started code. Otherwise
        /// version is set to the first enabled ReportVersion, and the not-enabled code is returned
        /// if none is enabled. On that last path a null result means version was set.
        /// </summary>
        private TextArg[] Validate(long reportId, IReportInfoService reportService, ReportInfo report, ref ReportVersion version) {

            #region 1. 参数验证
            TextArg[] rtn = null;
            // 第1步. 报表是否存在
            if (report == null) {
                ThrowHelper.ThrowQueryReportException(reportId, reportService.DataSourceName, typeof(QueryController));
            }
            // 第2步. 验证tomcat是否已经启动
            else if (!ValidatorTomcat()) {
                rtn = ErrorResult(REPORT_SERVER_NOT_START); 
            }
            // 第3步. 验证节点状态是否生效
            else {
                foreach (ReportVersion rv in report.ReportVersions) {
                    if (rv.Enable) {
                        version = rv;
                        break;
                    }
                }
                if (version == null) {
                    rtn = ErrorResult(REPORT_IS_NOT_ENABLE);
                }
            }
            #endregion
            return rtn;
        }

        /// <summary>
        /// 组装需要传递到Jsp的参数
        /// </summary>
        private IList<TextArg> InternalArgs(List<TextArg> args) {
            // Copies the caller's entries into a new list so the caller's list is left unchanged,
            // and a null args acts like an empty list. It then appends system_userName (the
            // logged-in user's Name) and system_date (today's date as a short date string in the
            // current culture). Caller entries with the same keys stay in the list ahead of these.
            List<TextArg> textArgs = new List<TextArg>();
            if (args == null) {
                args = new List<TextArg>();
            }
            foreach (TextArg textArg in args) {
                textArgs.Add(textArg);
            }

            TextArg userArg = new TextArg();
            userArg.Key = "system_userName";
            userArg.Value = GetLoginUser().Name;
            textArgs.Add(userArg);

            userArg = new TextArg();
            userArg.Key = "system_date";
            userArg.Value = DateTime.Now.ToShortDateString();
            textArgs.Add(userArg);

            return textArgs;
        }

        /// <summary>
        /// Wraps a code in a one-element array with the key errorCode; this is the only non-null
        /// shape Validate returns.
        /// </summary>
        private TextArg[] ErrorResult(string errorCode) {
            TextArg[] rtn = new TextArg[1];
            TextArg t = new TextArg();
            t.Key = "errorCode";
            t.Value = errorCode;
            rtn[0] = t;
            return rtn;
        }
        /// <summary>
        /// GetUrl returns these codes verbatim, while showReportByEntity wraps them with
        /// ErrorResult.
        /// </summary>
        private const string REPORT_SERVER_NOT_START = "report_server_not_start";
        private const string REPORT_IS_NOT_ENABLE = "report_is_not_enable";

        /// <summary>
        /// Returns either one of the two error codes or a URL whose shape depends on the panel's
        /// PluginUrlType; callers tell them apart by value.
        /// </summary>
        [UIAction]
        public string GetUrl(long reportId) {
            string url = string.Empty;

            IReportInfoService reportService = ServiceFactory.GetService<IReportInfoService>();
            ReportInfo report = reportService.GetEntity(reportId);

            ReportVersion version = null;

            
            #region 1. 参数验证
            // 第1步. 报表是否存在
            if (report == null) {
                ThrowHelper.ThrowQueryReportException(reportId, reportService.DataSourceName, typeof(QueryController));
            }
            // 第2步. 报表类型必须为查询报表
            if (report.Type != ReportType.Query) {
                string reportType = "";
                if (report.Type.Name == "List") {
                    reportType = "列表打印";
                } else if (report.Type.Name == "Single") {
                    reportType = "单条打印";
                }
                ThrowHelper.ThrowQueryReportTypeErrorException(report.Name, reportType, typeof(QueryController));
            }
            // 第3步. 验证节点状态是否生效
            foreach (ReportVersion rv in report.ReportVersions) {
                if (rv.Enable) {
                    version = rv;
                    break;
                }
            }
            if (version == null) {
                return REPORT_IS_NOT_ENABLE;
            }
            // 第4步. 验证tomcat是否已经启动
            if (!ValidatorTomcat()) {
                return REPORT_SERVER_NOT_START;
            } 
            #endregion
            
            // The panel decides below which kind of URL is built, so a missing panel is reported
            // first.
            ReportPanel p = version.ReportPanel;
            if (p == null) {
                ThrowHelper.ThrowReportPanelIsFound(reportId, typeof(QueryController));
            }
            // 1.
            if (p.PluginUrlType == PluginUrlType.NoPluginUrl) {
                #region 1. 报表组件创建报表内部组装
                string raq = version.FileName;
                IList<ReportDs> reportDses = version.ReportDses;
                if (reportDses.Count == 0) {
                    ThrowHelper.ThrowReportDsIsNullException(report.Name, typeof(QueryController));
                }
                IList<QueryParameter> parameterList = new List<QueryParameter>();
                // Unlike showReportByEntity, every data set gets a bare parameter holding only the
                // system args, whatever its DsType: no criteria, key or component name.
                foreach (ReportDs rds in reportDses) {
                    QueryParameter p1 = new QueryParameter();
                    p1.ReportDs = rds;
                    p1.TextArgs = InternalArgs(null);
                    parameterList.Add(p1);
                }

                // 生成查询键
                IReportServiceService reportService1 = ServiceFactory.GetService<IReportServiceService>();
                long querySqlKey = reportService1.GetQueryKey(parameterList.ToArray());
                VALRELIO.Runtime.Config.Runtime.SystemConfigSection system = VALRELIO.Runtime.Config.VALRELIOConfigurationManager.GetSection<VALRELIO.Runtime.Config.Runtime.SystemConfigSection>();
                // The ReportAppName setting becomes the middle segment of the page path.
                string appName = system.AppSettings["ReportAppName"].Value;
                string path = ReportHelper.ReportUrlAddress();
                // For address A and app name B this gives A/B/reportJsp/showReport.jsp.
                string showReportJspPath =  path + "/" + appName + SHOWREPORT_JSP_PATH;
                StringBuilder strUrl = new StringBuilder();
                // Parameters appear as reportId, raq, querySqlKey, height (the fixed 500) and ct.
                // Each encrypted value and the time key is URL-encoded as UTF-8 so that reserved
                // characters survive the query string.
                strUrl.Append(string.Format("{0}?{1}={2}&{3}={4}&{5}={6}&{7}={8}&{9}={10}"
                    , showReportJspPath
                    , REPORT_ID, HttpUtility.UrlEncode(SecretHelper.Encrypt(reportId.ToString()), encoding)
                    , RAQ, HttpUtility.UrlEncode(SecretHelper.Encrypt(raq), encoding)
                    , QUERY_SQL_KEY, HttpUtility.UrlEncode(SecretHelper.Encrypt(querySqlKey.ToString()), encoding)
                    , "height", HEIGHT, TIME_KEY, HttpUtility.UrlEncode(SecretHelper.GetTimeKey(), encoding)));
                url = strUrl.ToString();
                #endregion
            }
            // 2.
            else if (p.PluginUrlType == PluginUrlType.UDPluginUrl) {
                // Plugin panels instead route to a local page with the plain report id and the
                // frame path from GetFrameUrl, which is already URL-encoded. Any other
                // PluginUrlType goes to ThrowHelper.
                url = "/VALRELIO/Report/UDIndex/UDIndex.aspx?reportId=" + reportId + "&url=" + GetFrameUrl(p);
            } else if (p.PluginUrlType == PluginUrlType.LRPluginUrl) {
                url = "/VALRELIO/Report/LRIndex/LRIndex.aspx?reportId=" + reportId + "&url=" + GetFrameUrl(p);
            } else {
                ThrowHelper.ThrowReportPanelQueryTypeIsNull(reportId, typeof(QueryController));
            }
            log.WriteTraceLog(LogLevel.Trace, string.Format("查询报表获取的链接为[{0}]", url));
            return url;
        }

        /// <summary>
        /// Turns a dotted plugin name into a page path in which each segment becomes a folder and
        /// the last segment also names the page. For example "A.B.C" becomes "/A/B/C/C.aspx". The
        /// path is URL-encoded as UTF-8 so it can sit inside another URL's query string, and a null
        /// or empty name goes to ThrowHelper.
        /// </summary>
        private string GetFrameUrl(ReportPanel panel) {
            string pluginUrl = panel.PluginUrl;
            if (string.IsNullOrEmpty(pluginUrl)) {
                ThrowHelper.ThrowReportException("当前报表的查询元数据不存在", typeof(QueryController));
            }
            string[] tpl = pluginUrl.Split('.');
            string path = string.Join("/", tpl);
            path = "/" + path + "/" + tpl.Last() + ".aspx";
            string frameUrl = HttpUtility.UrlEncode(path, encoding);
            log.WriteTraceLog(LogLevel.Trace, string.Format("通过ReportPanel或者的frameUrl为[{0}]", frameUrl));
            return frameUrl;
        }

        [UIAction]
        public void InitTestUserData(){
            // Seeds ten test users, female for even i and male for odd i, each saved on its own
            // with its introductions. The inner bound calls random.Next(5) again on every pass, so
            // the loop stops at the first draw not above j, which gives at most four
            // introductions. WorkYear is drawn from 0 to 10.
            Random random =new Random ();
            IReportTestUserService testUserService = ServiceFactory.GetService<IReportTestUserService>();
            for (int i = 0; i < 10; i++) {
                ReportTestUser user = new ReportTestUser();
                user.SetCreated();
                user.Name = null;
                user.Age = 25;
                user.Degree = "高级";
                user.Sex = i % 2 == 0 ? SexEnum.female : SexEnum.male;
                user.Title = "博士";
                for (int j = 0; j < random.Next(5); j++) {
                    TestUserIntrodution intro = new TestUserIntrodution();
                    intro.SetCreated();
                    intro.Offer = "offer" + j;
                    intro.WorkYear = random.Next(11);
                    intro.ComName = j % 2 == 0 ? "Oracle" : "IBM";
                    user.TestUserIntrodutions.Add(intro);
                }
                testUserService.SaveChanges(user);
            }

        }

        [UIAction]
        public DsType[] TestReturnEnum() {
            // Returns every DsType item for the client to inspect.
            return DsType.GetEnumItems();
        }

        [UIAction]
        public void TestArrayDes() {
            // Serializes ten Semantic objects to JSON and back, first as an array and then as an
            // IList, exercising JSONHelper for both shapes.
            Biz.XmlConfig.Semantic[] semants = new Biz.XmlConfig.Semantic[10];
            for (int i = 0; i < 10; i++) {
                semants[i] = new Biz.XmlConfig.Semantic();
                semants[i].Sql = "3333333333333333333";
            }

            string value = VALRELIO.Runtime.Serialization.Json.JSONHelper.SerializeToJsonString(semants);
            VALRELIO.Runtime.Serialization.Json.JSONHelper.DeserializeToObject<Biz.XmlConfig.Semantic[]>(value);

            IList<Biz.XmlConfig.Semantic> semantList = new List<Biz.XmlConfig.Semantic>();
            for (int i = 0; i < 10; i++) {
                Biz.XmlConfig.Semantic semant = new Biz.XmlConfig.Semantic();
                semant.Sql = "3333333333333333333";
                semantList.Add(semant);
            }

            value = VALRELIO.Runtime.Serialization.Json.JSONHelper.SerializeToJsonString(semantList);
            semantList = VALRELIO.Runtime.Serialization.Json.JSONHelper.DeserializeToObject<IList<Biz.XmlConfig.Semantic>>(value);
        }

        [UIAction]
        public void TestUpdateTree() {
            // The permission check runs before the module tree entry with key 10 is loaded and its
            // Status set to 1.
            VALRELIO.Auth.Permission.PermissionUtils.CheckPermission("VALRELIO.Services.Common.ModuleTree", "UpdateEntity");
            VALRELIO.Services.Common.Services.IModuleTreeService moduleTreeService = VALRELIO.Runtime.Biz.Service.ServiceFactory.GetService<VALRELIO.Services.Common.Services.IModuleTreeService>();
            VALRELIO.Services.Common.Entities.ModuleTree moduleTree = moduleTreeService.GetEntity(10);
            moduleTree.Status = 1;
            moduleTreeService.UpdateEntity(moduleTree);
        }

        [UIAction]
        public void TestDelete() { 
            // Checks delete permission on users before deleting by key 0.
            VALRELIO.Auth.Permission.PermissionUtils.CheckPermission("VALRELIO.Org.User", "DeleteEntity");
            VALRELIO.Org.Services.IUserService userService = ServiceFactory.GetService< VALRELIO.Org.Services.IUserService>();
            userService.DeleteEntity(new KeyCriteria<long>(0));
        }

        /// <summary>
        /// The UTF-8 encoding shared by every UrlEncode call in GetUrl and GetFrameUrl.
        /// </summary>
        private static Encoding encoding = Encoding.GetEncoding("UTF-8");

    }
}
