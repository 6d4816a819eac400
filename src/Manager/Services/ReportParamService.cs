/*
 * Entity services for ReportParam, the report parameters parsed from an uploaded template and
 * stored under a ReportVersion. The abstract class binds BaseEntityService to ReportParam with
 * Int64 keys and IReportParamService. The concrete class only adds constructors, and its
 * parameterless one supplies the metadata name.
 */
using System;

namespace VALRELIO.Report.Manager.Services
{
    /// <summary>
    /// 报表参数服务.
    /// </summary>
    [VALRELIO.Runtime.Core.Loaders.Generated]
    [VALRELIO.Runtime.Core.Loaders.Version("1.0.0.0")]
    public abstract class AbstractReportParamService : VALRELIO.Runtime.Biz.Service.BaseEntityService<System.Int64, VALRELIO.Report.Manager.Entities.ReportParam>, VALRELIO.Report.Manager.Services.IReportParamService
    {
        /// <summary>
        /// Matches the entity name passed by ReportParamService's parameterless constructor.
        /// </summary>
        protected const string METADATA_NAME = "VALRELIO.Report.Manager.ReportParam";
        #region 构造函数

        protected AbstractReportParamService(string entityName) : base(entityName)
        {
        }
        #endregion
    }

    //报表参数服务
    [VALRELIO.Runtime.Core.Loaders.Business("VALRELIO.Report.Manager.ReportParam", VALRELIO.Runtime.Core.Loaders.MetadataRuntimeType.Generated)]
    public class ReportParamService : AbstractReportParamService
    {
        #region 构造函数

        protected ReportParamService() : base("VALRELIO.Report.Manager.ReportParam")
        {
        }

        protected ReportParamService(string entityName) : base(entityName)
        {
        }
        #endregion
    }
}
