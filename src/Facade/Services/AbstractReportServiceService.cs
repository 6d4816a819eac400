/*
 * Base class for the report service. Each explicit IReportServiceService method here forwards its
 * arguments unchanged to a protected abstract method of the same name and returns its result.
 * Subclasses therefore supply only the protected methods, and callers such as QueryController
 * reach them through the interface obtained from ServiceFactory.
 */
using System;
using VALRELIO.Runtime.Biz.Service;
using VALRELIO.Runtime.Core.Loaders;

namespace VALRELIO.Report.Facade.Services {
	/// <summary>
	/// VALRELIO.Report.Facade.ReportService服务抽象类
	/// </summary>
	[Generated]
    [Version("1.0.0.0")]
    public abstract class AbstractReportServiceService : VALRELIOService, IReportServiceService {
        protected const string METADATA_NAME = "VALRELIO.Report.Facade.ReportService";
        /// <summary>
        /// Ties this service to its metadata entry through the constant above.
        /// </summary>
        protected override string GetMetadataName() { return METADATA_NAME; }
		
		/// <summary>
        /// 按照传入的报表数据集获取语义xml
        /// </summary>
		/// <param name="keys"></param>
        [Generated]
		protected abstract string GetSemanticXmls(VALRELIO.Report.Biz.Facade.XmlConfig.VALRELIODataSet[] keys);
		/// <summary>
        /// 获取命名sql
		/// </summary>
		/// <param name="fullName"></param>
		/// <param name="args"></param>
        [Generated]
		protected abstract string GetNameSql(string fullName, string args);
		/// <summary>
        /// 获取所有排序后的属性树
		/// </summary>
		/// <param name="fullName"></param>
		/// <param name="dsType"></param>
        [Generated]
		protected abstract string GetMetadataPropertyTree(string fullName, string dsType);
		/// <summary>
        /// 由传入值决定获取model或者controller的目录树
		/// </summary>
		/// <param name="Arg1"></param>
        [Generated]
		protected abstract string GetMetadataTree(string Arg1);
		/// <summary>
        /// 根据查询参数生成查询键
		/// </summary>
		/// <param name="parameters"></param>
        [Generated]
		protected abstract long GetQueryKey(VALRELIO.Report.Facade.Entities.QueryParameter[] parameters);
		/// <summary>
        /// 报表编辑
		/// </summary>
		/// <param name="version"></param>
        [Generated]
		protected abstract void EditReport(VALRELIO.Report.Manager.Entities.ReportInfo version);
        
        /// <summary>
        /// Explicit implementations are reachable only through an IReportServiceService reference,
        /// not through the class type.
        /// </summary>
        [Generated]
		string IReportServiceService.GetSemanticXmls(VALRELIO.Report.Biz.Facade.XmlConfig.VALRELIODataSet[] keys){
			string rs = GetSemanticXmls(keys);
            return rs;
		}
        
        [Generated]
		string IReportServiceService.GetNameSql(string fullName, string args){
			string rs = GetNameSql(fullName, args);
            return rs;
		}
        
        [Generated]
		string IReportServiceService.GetMetadataPropertyTree(string fullName, string dsType){
			string rs = GetMetadataPropertyTree(fullName, dsType);
            return rs;
		}
        
        [Generated]
		string IReportServiceService.GetMetadataTree(string Arg1){
			string rs = GetMetadataTree(Arg1);
            return rs;
		}
        
        /// <summary>
        /// Both QueryController paths use this to turn their QueryParameter arrays into the key
        /// they encrypt.
        /// </summary>
        [Generated]
		long IReportServiceService.GetQueryKey(VALRELIO.Report.Facade.Entities.QueryParameter[] parameters){
			long rs = GetQueryKey(parameters);
            return rs;
		}
        
        /// <summary>
        /// Forwards the report with no result; any effect depends on the subclass.
        /// </summary>
        [Generated]
		void IReportServiceService.EditReport(VALRELIO.Report.Manager.Entities.ReportInfo version){EditReport(version);}
    
    }
}
