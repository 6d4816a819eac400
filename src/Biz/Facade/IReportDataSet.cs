using System.Collections.Generic;
using VALRELIO.Report.Biz.XmlConfig;

namespace VALRELIO.Report.Biz.Facade
{
    /// <summary>
    /// 报表数据集实现类的行为规约。
    /// </summary>
    internal interface IReportDataSet
    {
        /// <summary>
        /// 获取报表数据集Sql信息。
        /// </summary>
        /// <returns></returns>
        string GetSql();

        /// <summary>
        /// 获取报表数据集参数信息（排除了固定参数）。
        /// </summary>
        /// <returns></returns>
        List<Semantic.SemanticProperty> GetProperties();
    }
}
