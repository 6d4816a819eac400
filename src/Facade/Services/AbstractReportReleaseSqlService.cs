/*
 * Abstract ReportReleaseSql service that inherits its long-keyed data access from
 * BaseEntityService and only forwards an entity name.
 */
using System;
using VALRELIO.Runtime.Biz.Query;
using VALRELIO.Report.Facade.Entities;
using VALRELIO.Runtime.Biz.Service;
using VALRELIO.Runtime.Core.Loaders;

namespace VALRELIO.Report.Facade.Services {
	/// <summary>
	/// VALRELIO.Report.Facade.Entities.ReportReleaseSql服务抽象类
	/// </summary>
     [Generated]
     [Version("1.0.0.0")]
    public abstract class AbstractReportReleaseSqlService : BaseEntityService<long, ReportReleaseSql>, IReportReleaseSqlService {
        /// <summary>
        /// ReportReleaseSqlService's parameterless constructor passes this as the entity name.
        /// </summary>
        protected const string METADATA_NAME = "VALRELIO.Report.Facade.ReportReleaseSql";
        protected AbstractReportReleaseSqlService(string entityName) : base(entityName) { }
    }
}
