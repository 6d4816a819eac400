/*
 * Entity services for ReportTemp, the staging table in which ReportInfoService keeps an uploaded
 * template's bytes between UploadTempReport and the later save or edit that deletes the row. The
 * abstract class binds BaseEntityService to ReportTemp with Int64 keys; the concrete class only
 * adds constructors.
 */
using System;

namespace VALRELIO.Report.Manager.Services
{
    /// <summary>
    /// 临时表服务.
    /// </summary>
    [VALRELIO.Runtime.Core.Loaders.Generated]
    [VALRELIO.Runtime.Core.Loaders.Version("1.0.0.0")]
    public abstract class AbstractReportTempService : VALRELIO.Runtime.Biz.Service.BaseEntityService<System.Int64, VALRELIO.Report.Manager.Entities.ReportTemp>, VALRELIO.Report.Manager.Services.IReportTempService
    {
        /// <summary>
        /// Matches the entity name passed by ReportTempService's parameterless constructor.
        /// </summary>
        protected const string METADATA_NAME = "VALRELIO.Report.Manager.ReportTemp";
        #region 构造函数

        protected AbstractReportTempService(string entityName) : base(entityName)
        {
        }
        #endregion
    }

    //临时表服务
    [VALRELIO.Runtime.Core.Loaders.Business("VALRELIO.Report.Manager.ReportTemp", VALRELIO.Runtime.Core.Loaders.MetadataRuntimeType.Generated)]
    public class ReportTempService : AbstractReportTempService
    {
        #region 构造函数

        protected ReportTempService() : base("VALRELIO.Report.Manager.ReportTemp")
        {
        }

        protected ReportTempService(string entityName) : base(entityName)
        {
        }
        #endregion
    }
}
