using VALRELIO.Runtime.Core.Loaders;
using VALRELIO.Runtime.Biz.Service;
using VALRELIO.Report.Facade.Entities;

namespace VALRELIO.Report.Facade.Services
{
    /// <summary>
    /// VALRELIO.Report.Facade.ReportReleaseSql服务接口
    /// </summary>
    [Version("1.0.0.0")]
    [Generated]
    [Business("VALRELIO.Report.Facade.ReportReleaseSql", MetadataRuntimeType.Java)]
    public interface IReportReleaseSqlService : IBaseEntityService<long, ReportReleaseSql>
    {
    }
}
