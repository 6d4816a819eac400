/*
 * Base for the SQL creators: subclasses must build the SQL text, and the argument string is empty
 * unless overridden.
 */
namespace VALRELIO.Report.Biz.Facade
{
    /// <summary>
    /// ISqlCreatoer的一个默认实现。
    /// </summary>
    public abstract class AbstractISqlCreator : ISqlCreator
    {
        public abstract string CreateSql();

        public virtual string CreateSqlArgs()
        {
            return string.Empty;
        }
    }
}
