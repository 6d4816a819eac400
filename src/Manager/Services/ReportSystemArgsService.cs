/*
 * Entity services for ReportSystemArgs records. The abstract class binds BaseEntityService to the
 * ReportSystemArgs entity with Int64 keys and the IReportSystemArgsService contract. The concrete
 * class adds nothing beyond constructors, and its parameterless one passes the metadata name to
 * the base class.
 */
using System;

namespace VALRELIO.Report.Manager.Services
{
    /// <summary>
    /// 报表系统参数服务.
    /// </summary>
    [VALRELIO.Runtime.Core.Loaders.Generated]
    [VALRELIO.Runtime.Core.Loaders.Version("1.0.0.0")]
    public abstract class AbstractReportSystemArgsService : VALRELIO.Runtime.Biz.Service.BaseEntityService<System.Int64, VALRELIO.Report.Manager.Entities.ReportSystemArgs>, VALRELIO.Report.Manager.Services.IReportSystemArgsService
    {
        /// <summary>
        /// Matches the entity name passed by ReportSystemArgsService's parameterless constructor.
        /// </summary>
        protected const string METADATA_NAME = "VALRELIO.Report.Manager.ReportSystemArgs";
        #region 构造函数

        protected AbstractReportSystemArgsService(string entityName) : base(entityName)
        {
        }
        #endregion
    }

    //报表系统参数服务
    [VALRELIO.Runtime.Core.Loaders.Business("VALRELIO.Report.Manager.ReportSystemArgs", VALRELIO.Runtime.Core.Loaders.MetadataRuntimeType.Generated)]
    public class ReportSystemArgsService : AbstractReportSystemArgsService
    {
        #region 构造函数

        protected ReportSystemArgsService() : base("VALRELIO.Report.Manager.ReportSystemArgs")
        {
        }

        protected ReportSystemArgsService(string entityName) : base(entityName)
        {
        }
        #endregion
    }
}
