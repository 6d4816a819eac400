using VALRELIO.Runtime.Core;
using VALRELIO.Runtime.Core.Loaders;
using VALRELIO.Runtime.Biz;
using System;
using VALRELIO.Runtime.Common;
using VALRELIO.Runtime.Biz.Service;
using VALRELIO.Runtime.Metadata.Common;
using VALRELIO.Report.Manager.Entities;
using VALRELIO.Services.Common.Entity;
using VALRELIO.Runtime.WebUI;
using VALRELIO.Runtime.Biz.Forms.QueryInfoOption;
using VALRELIO.Runtime.Biz.Forms.DataInfo;


using VALRELIO.Runtime.WebUI.Controllers;


namespace VALRELIO.Report.Manager.Services
{
    /// <summary>
    /// VALRELIO.Report.Manager.ReportInfo服务接口
    /// </summary>
    [Version("1.0.0.0")]
    [Generated]
    [Business("VALRELIO.Report.Manager.ReportInfo", MetadataRuntimeType.Java)]
    public interface IReportInfoService : IBaseEntityService<long, ReportInfo>
    {
        #region 属性集

		#endregion

        #region 方法集

        /// <summary>
        /// 
        /// <param name="reportInfo" type="VALRELIO.Report.Manager.Entities.ReportInfo"></param>
        /// <returns type="long"></returns>
        /// </summary>
        [Generated]
        [Transaction(TransactionType.NoTransaction)]
        long UploadReport(ReportInfo reportInfo);

        /// <summary>
        /// 报表版本编辑
        /// <param name="reportInfo" type="VALRELIO.Report.Manager.Entities.ReportInfo"></param>
        /// <returns type="void"></returns>
        /// </summary>
        [Generated]
        [Transaction(TransactionType.NoTransaction)]
        void EditReport(ReportInfo reportInfo);

        /// <summary>
        /// 导出报表应用
        /// <param name="reportInfoId" type="long"></param>
        /// <returns type="bool"></returns>
        /// </summary>
        [Generated]
        [Transaction(TransactionType.RequiresNew)]
        bool DownloadReport(long reportInfoId);

        /// <summary>
        /// 报表的停用启用
        /// <param name="reportId" type="long"></param>
        /// <param name="isEnable" type="bool"></param>
        /// <returns type="long"></returns>
        /// </summary>
        [Generated]
        [Transaction(TransactionType.RequiredTransaction)]
        long ReportEnable(long reportId, bool isEnable);

        /// <summary>
        /// 
        /// <param name="reportFile" type="VALRELIO.Runtime.WebUI.Controllers.VALRELIOHttpFile"></param>
        /// <returns type="VALRELIO.Report.Manager.Entities.ReportVersion"></returns>
        /// </summary>
        [Generated]
        [Transaction(TransactionType.RequiresNew)]
        ReportVersion UploadTempReport(VALRELIOHttpFile reportFile);
		 /// <summary>
        /// 
        /// <param name="reportVersionId1" type="long"></param>
        /// <returns type="VALRELIO.Runtime.WebUI.Controllers.VALRELIOHttpFile"></returns>
        /// </summary>
        [Generated]
        [Transaction(TransactionType.RequiresNew)]
        VALRELIOHttpFile PrivateDown(long reportVersionId1);
		#endregion
    }
}
