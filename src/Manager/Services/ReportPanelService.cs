/*
 * Entity services for ReportPanel, the record of a report's front-end page (page code, menu URL,
 * menu name and module code) that ReportInfoService reads for portal registration. The abstract
 * class binds BaseEntityService to ReportPanel with Int64 keys and IReportPanelService; the
 * concrete class only adds constructors.
 */
using System;

namespace VALRELIO.Report.Manager.Services
{
    /// <summary>
    /// 参数对应的前端页面信息服务.
    /// </summary>
    [VALRELIO.Runtime.Core.Loaders.Generated]
    [VALRELIO.Runtime.Core.Loaders.Version("1.0.0.0")]
    public abstract class AbstractReportPanelService : VALRELIO.Runtime.Biz.Service.BaseEntityService<System.Int64, VALRELIO.Report.Manager.Entities.ReportPanel>, VALRELIO.Report.Manager.Services.IReportPanelService
    {
        /// <summary>
        /// Same metadata name that the parameterless constructor below passes to the base class.
        /// </summary>
        protected const string METADATA_NAME = "VALRELIO.Report.Manager.ReportPanel";
        #region 构造函数

        protected AbstractReportPanelService(string entityName) : base(entityName)
        {
        }
        #endregion
    }

    //参数对应的前端页面信息服务
    [VALRELIO.Runtime.Core.Loaders.Business("VALRELIO.Report.Manager.ReportPanel", VALRELIO.Runtime.Core.Loaders.MetadataRuntimeType.Generated)]
    public class ReportPanelService : AbstractReportPanelService
    {
        #region 构造函数

        protected ReportPanelService() : base("VALRELIO.Report.Manager.ReportPanel")
        {
        }

        protected ReportPanelService(string entityName) : base(entityName)
        {
        }
        #endregion
    }
}
