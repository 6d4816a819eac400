using VALRELIO.Runtime.Core;
using VALRELIO.Runtime.Core.Loaders;
using VALRELIO.Runtime.Biz;
using System;
using VALRELIO.Runtime.Common;
using VALRELIO.Runtime.Metadata.DataType;
using VALRELIO.Runtime.Biz.Service;
using VALRELIO.Runtime.Metadata.Common;
using VALRELIO.Runtime.Serialization;
using VALRELIO.Runtime.WebUI;
using VALRELIO.Runtime.Biz.Forms.DataInfo;
using VALRELIO.Runtime.WebUI.Controllers;
using VALRELIO.Runtime.Biz.Forms;


using VALRELIO.Report.Biz.Facade.XmlConfig;
using VALRELIO.Report.Facade.Entities;
using VALRELIO.Report.Manager.Entities;


namespace VALRELIO.Report.Facade.Services
{
    /// <summary>
    /// VALRELIO.Report.Facade.ReportService服务接口
    /// </summary>
    [Version("1.0.0.0")]
    [Generated]
    [Business("VALRELIO.Report.Facade.ReportService", MetadataRuntimeType.Java)]
    public interface IReportServiceService : IBusinessService{

        #region 属性集

		#endregion

        #region 方法集

        /// <summary>
        /// 数据集集合信息转换为报表报表工具可识别的类型报表语义格式。
        /// <param name="keys" type="VALRELIO.Report.Biz.Facade.XmlConfig.VALRELIODataSet[]">保存有查询配置信息对象集</param>
        /// <returns type="string">转化后的字符串数组，一个元素表示一个查询sql的语义数据。单个数据如下结构：20,Xml字符串,参数数据（json格式）。其中 20 表征转化类型，第二部分为编码后的语义数，最后为json格式的参数信息。当出错时返回“Error:[错误类名]:[错误描述]/[异常的emessage信息]”</returns>
        /// </summary>
        [Generated]
        [Transaction(TransactionType.RequiresNew)]
        string GetSemanticXmls(VALRELIODataSet[] keys);

        /// <summary>
        /// 根据指定的查询实体名称，获取查询实体对应的Sql文本
        /// <param name="fullName" type="string">查询语句全名[命名空间].[编码(名称)]</param>
        /// <param name="args" type="string">参数的json字符串，格式为：{"key1"： "value1"}</param>
        /// <returns type="string">查询对象文本</returns>
        /// </summary>
        [Generated]
        [Transaction(TransactionType.RequiresNew)]
        string GetNameSql(string fullName, string args);

        /// <summary>
        /// 通过元数据属性树配置表XML
        /// <param name="fullName" type="string">查询语句全名[命名空间].[编码(名称)]</param>
        /// <param name="dsType" type="string">报表dsType中名称</param>
        /// <returns type="string">属性配置XML</returns>
        /// </summary>
        [Generated]
        [Transaction(TransactionType.RequiresNew)]
        string GetMetadataPropertyTree(string fullName, string dsType);

        /// <summary>
        /// 返回元数据类型树信息
        /// <param name="Arg1" type="string"></param>
        /// <returns type="string"></returns>
        /// </summary>
        [Generated]
        [Transaction(TransactionType.RequiresNew)]
        string GetMetadataTree(string Arg1);

        /// <summary>
        /// 将各种请求参数的值拼接为报表参数输出并通过系统缓存进行存取，返回此参数对象的key。
        /// <param name="parameters" type="VALRELIO.Report.Facade.Entities.QueryParameter[]">报表请求的各种参数。包括：请求的实体对象，请求的用户，报表引用的视图。以及报表请求Sql所用到的参数等。</param>
        /// <returns type="long"></returns>
        /// </summary>
        [Generated]
        [Transaction(TransactionType.RequiredTransaction)]
        long GetQueryKey(QueryParameter[] parameters);

        /// <summary>
        /// 编辑报表版本编辑
        /// <param name="version" type="VALRELIO.Report.Manager.Entities.ReportInfo"></param>
        /// <returns type="void"></returns>
        /// </summary>
        [Generated]
        [Transaction(TransactionType.RequiredTransaction)]
        void EditReport(ReportInfo version);
		#endregion

    }

}
