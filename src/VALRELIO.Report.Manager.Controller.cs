/*
 * Web controller of UI actions for report management. It serves the module folder tree and grid
 * queries, and it passes report upload, edit, download, enable and delete requests to
 * IReportInfoService. It also computes the next version number, checks report names for
 * duplicates, and does create/edit/delete for system arguments. Each action resolves its service
 * from ServiceFactory on every call, so no service state is kept between requests. The batch
 * actions collect business exceptions and throw them together after the loop. The private
 * CreateReportVersion fills a version's data sources and parameters from a JSON response returned
 * by a report servlet.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using VALRELIO.Runtime.Biz.Service;
using VALRELIO.Runtime.Core.Loaders;
using VALRELIO.Runtime.WebUI.Direct;
using VALRELIO.Runtime.WebUI.Query;
using VALRELIO.Runtime.WebUI.Controllers;
using VALRELIO.Report.Manager.Entities;
using VALRELIO.Report.Manager.Services;
using VALRELIO.Runtime.UI.ExtJS;
using VALRELIO.Services.Common.Entities;
using VALRELIO.Services.Common.Services;
using VALRELIO.Runtime.Exceptions;
using System.IO;
using VALRELIO.Runtime.Biz.Query;
using VALRELIO.Runtime.Common;
using VALRELIO.Report.Exceptions;
using VALRELIO.Runtime.Common.Logging;
using VALRELIO.Org.Entities;
using VALRELIO.Report.Biz;
using VALRELIO.Runtime.UI.ExtJS.Elements.Treeview;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using VALRELIO.Runtime.Serialization.Json;


	namespace VALRELIO.Report{
		namespace Manager{
		
[Generated]
			[Version("1.0.0.0")]
			[Business("VALRELIO.Report.Manager.Controller", MetadataRuntimeType.ControllerType)]
			public class ReleaseController : ReportController {
				
		/// <summary>
		/// The fixed arguments -1, null and "report" are passed to QueryModuleTreeByFilter
		/// unchanged; only fullCode comes from the caller.
		/// </summary>
		[UIAction]
	    public IList<ModuleTree> GetFolderTree(string fullCode)
	    {
	        IModuleTreeService moduleTreeService = ServiceFactory.GetService<IModuleTreeService>();

	        IList<ModuleTree> modules = moduleTreeService.QueryModuleTreeByFilter(fullCode,-1,null,"report");
	        return modules;
	    }

	    /// <summary>
	    /// Builds criteria from the query plan and queries the service registered for
	    /// queryPlan.QueryEntity, so the entity type comes from the client.
	    /// </summary>
	    [UIAction]
	    public IWebUIPager GetGridStore(QueryPlan queryPlan)
	    {
            
	        TraceLog("管理报表界面=>查询列表开始");

	        String queryEntity = queryPlan.QueryEntity;
	        int pageSize = queryPlan.Size;
	        int pageIndex = queryPlan.Index;

	        CriteriaBuilder builder = new CriteriaBuilder(queryPlan);
	        Criteria criteria = builder.ToCriteria();

	        IQueryService queryService = GetEntityService<IQueryService>(queryEntity);

	        IWebUIPager pager = null;

	        // A page size of 0 loads the whole list, and its Count becomes the total; any other
	        // size loads one page along with its total count.
	        if (pageSize == 0)
	        {
	            IList list = queryService.GetEntityList(criteria);
	            pager = GetPager(list);
	        }
	        else
	        {
	            IPagedList list = queryService.GetPagedEntityList(criteria, pageSize, pageIndex, true);
	            pager = GetPager(list);
	        }

	        TraceLog("管理报表界面=>查询列表结束");

	        return pager; 
	    }

	    [UIAction]
	    public ReportVersion UploadTempReport(VALRELIOHttpFile reportFile)
	    {
	        IReportInfoService reportInfoService = ServiceFactory.GetService<IReportInfoService>();
	        return reportInfoService.UploadTempReport(reportFile);
	    }

	    [UIAction]
	    public long UploadReport(ReportInfo reportInfo)
	    {
	        IReportInfoService reportInfoService = ServiceFactory.GetService<IReportInfoService>();
	        return reportInfoService.UploadReport(reportInfo);
	    }

	    [UIAction]
	    public bool ValidatorDownReportFile(long reportId)
	    {
	        IReportInfoService reportInfoService = ServiceFactory.GetService<IReportInfoService>();
            return reportInfoService.DownloadReport(reportId);
	    }

	    [UIAction]
	    public VALRELIOHttpFile DownReportFile(long versionId)
	    {
            IReportInfoService reportInfoService = ServiceFactory.GetService<IReportInfoService>();
            return reportInfoService.PrivateDown(versionId);
	    }

	    [UIAction]
	    public void EditReport(ReportInfo reportInfo)
	    {
            IReportInfoService reportInfoService = ServiceFactory.GetService<IReportInfoService>();
            reportInfoService.EditReport(reportInfo);

           
	    }
	    /// <summary>
	    /// Sets the content bytes, then requires the report server check to pass before sending a
	    /// GET request to the servlet with the template ID. A JSON reply whose "success" value is
	    /// true supplies the data source and parameter lists. Otherwise its "msg" value is passed
	    /// to ThrowResolveRaqException.
	    /// </summary>
	    private void CreateReportVersion(ReportVersion version,byte[] contentByte,ReportTemp reportTemp)
	    {
	        version.Content = contentByte;
	        string resultString = string.Empty;
	        string address = ReportHelper.ReportUrlAddress();
	        if (!ValidatorTomcat())
	        {
	            ThrowHelper.ThrowTomcatIsNotStartException(this.GetType(),address);
	            
	        }
	        try
	        {
	            resultString = doGetRequest(address + "/raqServlet?tempId=" + reportTemp.ID);
	        }
	        catch (Exception e)
	        {
	            ThrowHelper.ThrowGetRequestException(e,this.GetType());
	        }
	        StringReader sr = new StringReader(resultString);
	        JToken jToken = JToken.ReadFrom(new JsonTextReader(sr));
	        // The JValue is turned into a string and parsed, so a JSON true yields "True" and then
	        // true; a missing "success" field fails here.
	        Boolean success = Boolean.Parse(((JValue) jToken["success"]).Value.ToString());
	        List<ReportDs> reportDses = null;
	        List<ReportParam> reportParams = null;
	        if (success)
	        {
                reportDses = JSONHelper.DeserializeToObject<List<ReportDs>>(jToken["dsJson"]);
                reportParams = JSONHelper.DeserializeToObject<List<ReportParam>>(jToken["paramJson"]);
	        }
	        else
	        {
	            string str = ((JValue)jToken["msg"]).Value.ToString();
	            ThrowHelper.ThrowResolveRaqException(str,this.GetType());
	        }
	        // Each data source and parameter is marked with SetCreated before it is added to the
	        // version's lists.
	        foreach (var reportDse in reportDses)
	        {
	            reportDse.SetCreated();
	            version.ReportDses.Add(reportDse);
	        }
	        foreach (var reportParam in reportParams)
	        {
	            reportParam.SetCreated();
	            version.ReportParams.Add(reportParam);
	        }
	    }
	    /// <summary>
	    /// Deletes each id in turn. A VALRELIOBizException is collected so the remaining ids are
	    /// still tried, and the batch is thrown once at the end; any other exception type stops the
	    /// loop at once.
	    /// </summary>
	    [UIAction]
	    public void DeleteReort(long[] reportIds)
	    {
	        IReportInfoService reportInfoService = ServiceFactory.GetService<IReportInfoService>();
	        VALRELIOBatchException batchException = new VALRELIOBatchException(null, "REPORT",
	            ReportServiceErrorCode.ELETE_REPORT_ERROR, null);
	        foreach (long reportId in reportIds)
	        {
	            try
	            {
	                reportInfoService.DeleteEntity(reportId);

	            }
	            catch (VALRELIOBizException e)
	            {
	                batchException.AddException(e);
	            }

	        }
	        if (batchException.HasException())
	        {
	            throw batchException;
	        }
	    }

	    
	    /// <summary>
	    /// Same collect-then-throw pattern as DeleteReort, applied to enabling or disabling each
	    /// report.
	    /// </summary>
	    [UIAction]
	    public void ReportEnable(long[] reportIds,bool isEnable) {
	        IReportInfoService reportInfoService = ServiceFactory.GetService<IReportInfoService>();
	        VALRELIOBatchException batchException = new VALRELIOBatchException(null,"REPORT",
	            ReportServiceErrorCode.SET_REPORT_ENABLE_ERROR,null); 
	        foreach (long reportId in reportIds)
	        {
                try
                {
                    reportInfoService.ReportEnable(reportId, isEnable);
                }
                catch (VALRELIOBizException e)
                {
                    batchException.AddException(e);
                }

	        }
            if (batchException.HasException())
            {
                throw batchException;
            }
	    }
	    /// <summary>
	    /// Has no UIAction attribute. For each id it saves a new ReportVersion holding only ID and
	    /// Enable.
	    /// </summary>
	    public void ReportEnable2(long[] ids,bool isEnable)
	    {
	        IReportVersionService reportVersionService = ServiceFactory.GetService<IReportVersionService>();
	        for (int i = 0; i < ids.Length; i++) {
		        ReportVersion reportVersion = new ReportVersion();
		        reportVersion.Enable = isEnable;
		        reportVersion.ID = ids[i];
		        reportVersionService.SaveChanges(reportVersion);
	        }

	    }

	    /// <summary>
	    /// Each Version must be "major.minor" with integer parts, or parsing throws. The loop keeps
	    /// the highest major and, within it, the highest minor, then increments. Example: with
	    /// "1.2", "1.5" and "2.3", tmp ends as [2,3], so the result is "2.4". No versions gives
	    /// "1.0".
	    /// </summary>
	    [UIAction]
	    public String GetReportVersionNumber(long reportId)
	    {
	        IReportInfoService reportInfoService = ServiceFactory.GetService<IReportInfoService>();
	        ReportInfo reportInfo = reportInfoService.GetEntity(reportId);
	        IList<ReportVersion> list = reportInfo.ReportVersions;
	        IList<String> list2 = new List<string>();
	        foreach (ReportVersion v in list) {
		        list2.Add(v.Version);
	        }
	        
	        
	        String[][] versions = new String[list2.Count][];
	        for (int i = 0; i < list2.Count; i++) {
		        versions[i] = list2[i].Split(new char[]{'.'});
	        }
	        int length = list2.Count;
	        int major = 0, minor = 0,prMajor = 0;String[] tmp = null;
	        for (int i = 0; i < length; i++) {
		        major = int.Parse(versions[i][0]);
		        minor = int.Parse(versions[i][1]);
		        if(major == prMajor){
			        // With an equal major, tmp is kept only when its minor is strictly larger; on
			        // a tie the current entry replaces it.
			        tmp = (tmp != null && int.Parse(tmp[1]) > minor ? tmp : versions[i]);
		        }else if(major > prMajor){
			        prMajor = major;
			        tmp = versions[i];
		        }
	        }
	        if(tmp == null){return "1.0";}
	        // A minor of exactly "9" rolls over to the next major, so "2.9" becomes "3.0"; a minor
	        // such as "12" is still incremented, giving "2.13".
	        if(tmp[1].Equals("9"))
	        {
		        return (int.Parse(tmp[0])+1)+".0"; 
	        }else return tmp[0] + "." + (int.Parse(tmp[1])+1);
	    
	    
	    

	    }
	    /// <summary>
	    /// True when another report in the same module tree node has this name; excluding the given
	    /// id lets a report keep its own name when edited.
	    /// </summary>
	    [UIAction]
	    public bool ExistReportName(int id,String name,String fullCode)
	    {
	        IReportInfoService reportInfoService = ServiceFactory.GetService<IReportInfoService>();
            Criteria criteria = new Criteria();
            criteria.SetFilter(Filter.Equal("ModuleTreeFullCode", fullCode)&
                    Filter.Equal("Name",name)&Filter.NotEqual("ID",id));
            return reportInfoService.GetEntityListCount(criteria) > 0;

	        
	    }

	    /// <summary>
	    /// Sets the logged-in user and the local time as creator fields before inserting, and
	    /// returns the long result of InsertEntity.
	    /// </summary>
	    [UIAction]
	    public long InserSystemArgs(ReportSystemArgs args)
	    {
	        User user = ReportHelper.GetLoginUser();
	        args.CreateUser = user;
	        args.CreateTime = DateTime.Now;
	        IReportSystemArgsService systemArgsService = ServiceFactory.GetService<IReportSystemArgsService>();
	        return systemArgsService.InsertEntity(args);

	    }
	    /// <summary>
	    /// Same as InserSystemArgs but sets the edit fields and saves with SaveChanges.
	    /// </summary>
	    [UIAction]
	    public long EditSystemArgs(ReportSystemArgs args)
	    {
	         User user = ReportHelper.GetLoginUser();
	         args.EditUser = user;
	         args.EditTime = DateTime.Now;
	         IReportSystemArgsService systemArgsService = ServiceFactory.GetService<IReportSystemArgsService>();
	         return systemArgsService.SaveChanges(args);
	     
	    }

	    /// <summary>
	    /// Unlike the batch actions above, any exception stops the loop and the remaining ids are
	    /// not deleted.
	    /// </summary>
	    [UIAction]
	    public void DelSystemArgs(long[] ids)
	    {
	        IReportSystemArgsService systemArgsService = ServiceFactory.GetService<IReportSystemArgsService>();
            foreach (long delId in ids)
            {
                systemArgsService.DeleteEntity(delId);
            }
	    }
	    /// <summary>
	    /// Both script-engine calls run, but their return values are not used; the method always
	    /// returns the same fixed string.
	    /// </summary>
	    [UIAction]
	    public Object RunSystemArgs()
	    {
	       
            VALRELIO.Runtime.Scripts.ScriptEngineManager.Manager.GetDefaultEngine();
            VALRELIO.Runtime.Scripts.ScriptEngineManager.Manager.CreateContext();


            return "测试后台返回结果。";


	    }

	    /// <summary>
	    /// For an unpaged list the total is the list's own Count.
	    /// </summary>
	    private IWebUIPager GetPager(IList results)
	    {
	        return new ExtJsPager(results, results.Count);
	    }

	    /// <summary>
	    /// For a paged list the total is TotalCount across all pages, so the grid can show page
	    /// numbers beyond the current page.
	    /// </summary>
	    private IWebUIPager GetPager(IPagedList results)
	    {
	        return new ExtJsPager(results, results.TotalCount);
	    }

	    /// <summary>
	    /// Logger typed to ReleaseController, created once for each controller instance by the
	    /// field initializer.
	    /// </summary>
	    private IGTPLog log = VALRELIOLogManager.GetLogger<ReleaseController>();
			    }
			}
		}
