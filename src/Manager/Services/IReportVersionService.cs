using VALRELIO.Runtime.Core;
using VALRELIO.Runtime.Core.Loaders;
using VALRELIO.Runtime.Biz;
using System;
using VALRELIO.Runtime.Common;
using VALRELIO.Runtime.Biz.Service;
using VALRELIO.Runtime.Metadata.Common;
using VALRELIO.Report.Manager.Entities;


using VALRELIO.Runtime.WebUI.Controllers;


namespace VALRELIO.Report.Manager.Services
{
    /// <summary>
    /// VALRELIO.Report.Manager.ReportVersion服务接口
    /// </summary>
    [Version("1.0.0.0")]
    [Generated]
    [Business("VALRELIO.Report.Manager.ReportVersion", MetadataRuntimeType.Java)]
    public interface IReportVersionService : IBaseEntityService<long, ReportVersion>{

        #region 属性集

		#endregion

        #region 方法集

        /// <summary>
        /// 
        /// <param name="versionId" type="long"></param>
        /// <returns type="VALRELIO.Report.Manager.Entities.ReportVersion"></returns>
        /// </summary>
        [Generated]
        [Transaction(TransactionType.RequiresNew)]
        ReportVersion GetVersion(long versionId);
		#endregion

    }

}
