using VALRELIO.Report.Biz.XmlConfig;

namespace VALRELIO.Report.Biz.Facade
{
    /// <summary>
    /// 通过前台构建的报表数据集对象获取相应的报表Sql及报表参数。
    /// </summary>
    public interface IMetadataBuilder
    {
        /// <summary>
        /// 根据报表数据集获取报表语义对象。
        /// </summary>
        /// <param name="dataSet"></param>
        /// <returns></returns>
        Semantic GetSemantic(XmlConfig.VALRELIODataSet dataSet);

        /// <summary>
        /// 从元数据属性结构树中获取数据。
        /// </summary>
        /// <param name="fullName"></param>
        /// <returns></returns>
        MetadataPropertyTree GetPropertyTree(string fullName );
    }
}
