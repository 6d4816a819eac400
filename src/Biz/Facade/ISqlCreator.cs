namespace VALRELIO.Report.Biz.Facade
{
    /// <summary>
    /// Sql 结构构建器的方法规约。
    /// </summary>
    internal interface ISqlCreator
    {
        /// <summary>
        /// 创建Sql查询语句的字符串信息。
        /// </summary>
        /// <returns></returns>
        string CreateSql();

        /// <summary>
        /// 创建Sql参数。
        /// </summary>
        string CreateSqlArgs();
    }
}
