using VALRELIO.Runtime.Core.Loaders;
using VALRELIO.Runtime.Biz.Service;
using VALRELIO.Report.Manager.Entities;

namespace VALRELIO.Report.Manager.Services
{
    /// <summary>
    /// VALRELIO.Report.Manager.ReportDs服务接口
    /// </summary>
    [Version("1.0.0.0")]
    [Generated]
    [Business("VALRELIO.Report.Manager.ReportDs", MetadataRuntimeType.Java)]
    public interface IReportDsService : IBaseEntityService<long, ReportDs>
    {
    }
}
