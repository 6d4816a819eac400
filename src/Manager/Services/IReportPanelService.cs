using VALRELIO.Runtime.Core.Loaders;
using VALRELIO.Runtime.Biz.Service;
using VALRELIO.Report.Manager.Entities;

namespace VALRELIO.Report.Manager.Services
{
    /// <summary>
    /// VALRELIO.Report.Manager.ReportPanel服务接口
    /// </summary>
    [Version("1.0.0.0")]
    [Generated]
    [Business("VALRELIO.Report.Manager.ReportPanel", MetadataRuntimeType.Java)]
    public interface IReportPanelService : IBaseEntityService<long, ReportPanel>
    {
    }
}
