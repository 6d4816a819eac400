using VALRELIO.Runtime.Core.Loaders;

namespace VALRELIO.Report.Facade.Services {
	/// <summary>
	/// VALRELIO.Report.Facade.Entities.ReportReleaseSql服务
	/// </summary>
	[Business("VALRELIO.Report.Facade.ReportReleaseSql", MetadataRuntimeType.Template)]
    public class ReportReleaseSqlService : AbstractReportReleaseSqlService {
    	/// <summary>
    	/// 不带参数构造器
    	/// </summary>
        protected ReportReleaseSqlService() : base(METADATA_NAME) { }
    	/// <summary>
    	/// 带静态实体名参数构造器
    	/// </summary>
        protected ReportReleaseSqlService(string entityName) : base(entityName) { }

    }
}
