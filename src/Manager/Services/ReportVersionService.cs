/*
 * Entity services for ReportVersion, the stored template versions of a report. Beyond the usual
 * BaseEntityService binding with Int64 keys, IReportVersionService.GetVersion is implemented
 * explicitly and forwards to a protected abstract method. ReportVersionService supplies that
 * method, loading one version by key together with its Content large-object column, which a plain
 * select leaves unloaded.
 */
using System;

namespace VALRELIO.Report.Manager.Services
{
    /// <summary>
    /// 报表模板版本服务.
    /// </summary>
    [VALRELIO.Runtime.Core.Loaders.Generated]
    [VALRELIO.Runtime.Core.Loaders.Version("1.0.0.0")]
    public abstract class AbstractReportVersionService : VALRELIO.Runtime.Biz.Service.BaseEntityService<System.Int64, VALRELIO.Report.Manager.Entities.ReportVersion>, VALRELIO.Report.Manager.Services.IReportVersionService
    {
        /// <summary>
        /// Also used to build the entity key in GetVersion, so it must match the ReportVersion
        /// metadata name.
        /// </summary>
        protected const string METADATA_NAME = "VALRELIO.Report.Manager.ReportVersion";
        #region 构造函数

        protected AbstractReportVersionService(string entityName) : base(entityName)
        {
        }
        #endregion

        #region IReportVersionService 成员

        [VALRELIO.Runtime.Core.Loaders.Generated]
        VALRELIO.Report.Manager.Entities.ReportVersion VALRELIO.Report.Manager.Services.IReportVersionService.GetVersion(System.Int64 versionId)
        {
            VALRELIO.Report.Manager.Entities.ReportVersion result = this.GetVersion(versionId);
            return result;
        }

        [VALRELIO.Runtime.Core.Loaders.Generated]
        protected abstract VALRELIO.Report.Manager.Entities.ReportVersion GetVersion(System.Int64 versionId);

        #endregion
    }

    //报表模板版本服务
    [VALRELIO.Runtime.Core.Loaders.Business("VALRELIO.Report.Manager.ReportVersion", VALRELIO.Runtime.Core.Loaders.MetadataRuntimeType.Generated)]
    public class ReportVersionService : AbstractReportVersionService
    {
        #region 构造函数
        protected ReportVersionService()
            : base("VALRELIO.Report.Manager.ReportVersion")
        {
        }

        protected ReportVersionService(string entityName)
            : base(entityName)
        {
        }

        #endregion
        
        #region IReportVersionService 成员

        [VALRELIO.Runtime.Core.Loaders.Generated]
        protected override VALRELIO.Report.Manager.Entities.ReportVersion GetVersion(System.Int64 versionId)
        {
            VALRELIO.Runtime.Biz.Query.KeyCriteria<long> kc = new VALRELIO.Runtime.Biz.Query.KeyCriteria<long>(versionId);

            VALRELIO.Runtime.DataObject.Entity.IEntityKey key = new VALRELIO.Runtime.DataObject.Entity.LongKey(METADATA_NAME, versionId);

            VALRELIO.Runtime.EntityService.Query.ProjectionLookup pl = new VALRELIO.Runtime.EntityService.Query.ProjectionLookup();
            VALRELIO.Report.Manager.Entities.ReportVersion entity = VALRELIO.Runtime.EntityService.EntityServiceUtils.SelectEntity<VALRELIO.Report.Manager.Entities.ReportVersion>(this.DataSourceName, key, pl);
            if (entity == null)
            {
                return null;
            }
            VALRELIO.Runtime.EntityService.EntityServiceUtils.ExpandLobProperties(this.DataSourceName, entity, "Content");
            return entity;
        }

        #endregion
    }

}
