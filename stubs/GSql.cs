// Platform stand-in (part 6 of shared/design.md): GSql, the platform's generic SQL written over
// metadata names, its dialects, and the named SQL executor.
// GSql here: SQL whose tables are metadata names in braces ({VALRELIO.Report.Test.ReportTestUser}),
// whose parameters are :name, and whose literals come from GSqlDialect.Literal. A dialect turns a
// metadata name into its table (the name's last part) and :name into its own parameter marker.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using VALRELIO.Runtime.GSql.Dialect;
using VALRELIO.Runtime.Metadata.Model.Query;
using VALRELIO.Runtime.Metadata.Model.Query.SelectBuilder;

namespace VALRELIO.Runtime.GSql.Client
{
    public enum NativeDb { Sqlsvr, Oracle, VisualFoxPro, SqlServer = Sqlsvr }
}

namespace VALRELIO.Runtime.GSql.Dialect
{
    public interface IDialect
    {
        string TranslateGSql(string gsql);
    }

    public abstract class GSqlDialect : IDialect
    {
        /// <summary>The one literal function: text quoted with its quotes doubled, numbers as they
        /// are, booleans as 1 or 0, enums by their value, dates as quoted ISO text, null as NULL.</summary>
        public static string Literal(object value)
        {
            if (value == null) return "NULL";
            if (value is bool) return (bool)value ? "1" : "0";
            var item = value as VALRELIO.Runtime.DataObject.Enums.VALRELIOEnum;
            if (item != null) value = item.Value;
            if (value is DateTime) value = ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
            if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint
                || value is long || value is ulong || value is decimal || value is double || value is float)
                return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            return "'" + Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture).Replace("'", "''") + "'";
        }

        public abstract string TranslateGSql(string gsql);
    }
}

namespace VALRELIO.Runtime.GSql.Client.Translator
{
    public static class TranslatorFactory
    {
        public static IDialect GetTranslator(NativeDb db) { throw new NotImplementedException(Pending.Designer); }
    }
}

namespace VALRELIO.Runtime.GSql.Client.ADO
{
    public class GSqlParameter
    {
        public string ParameterName { get; set; }
        public object Value { get; set; }
        public DbType GSqlDbType { get; set; }
    }
}

namespace VALRELIO.Runtime.Metadata.Model.Query.SelectBuilder
{
    public class SqlSnippet
    {
        public SqlSnippet() { StrSufix = new System.Text.StringBuilder(); }
        public System.Text.StringBuilder StrSufix { get; private set; }
    }

    public class SqlSupplement
    {
        public SqlSupplement() { Join = new SqlSnippet(); }
        public SqlSnippet Join { get; private set; }
    }
}

namespace VALRELIO.Runtime.EntityService.Entity
{
    public class SelectBuilder
    {
        public void WHERE(string condition) { throw new NotImplementedException(Pending.Designer); }
    }

    public class GSqlBuilder
    {
        public SelectBuilder SelectBuilder { get; private set; }
        public string ToGsql() { throw new NotImplementedException(Pending.Designer); }
        public string ToGsql(SqlSupplement supplement) { throw new NotImplementedException(Pending.Designer); }
    }

    public class GSqlCreater
    {
        public GSqlCreater(string fullName, string propertyName, string parameter) { }
        public string SQL() { throw new NotImplementedException(Pending.Designer); }
    }

    public static class GSQLHelper
    {
        public static string CreatSelectSQL(string fullName, IDictionary<string, string> names, string propertyName, object value) { throw new NotImplementedException(Pending.Designer); }
        public static GSqlBuilder CreatSelectSQL(string fullName, IList<string> properties) { throw new NotImplementedException(Pending.Designer); }
    }
}

namespace VALRELIO.Runtime.Core.Databases
{
    public interface IGTPDbProvider
    {
        string DatabaseType { get; }
    }

    public static class VALRELIODbProviderFactory
    {
        public static IGTPDbProvider GetDbProvider(string name) { throw new NotImplementedException(Pending.Designer); }
    }
}

namespace VALRELIO.Runtime.NamedSql.Ibatis
{
    public interface ISqlStatementExecutor
    {
        IDbCommand GetDbCommand(IDictionary<string, object> parameters);
        IList<T> QueryForList<T>(IDictionary<string, object> parameters);
    }
}

namespace VALRELIO.Runtime.NamedSql
{
    public static class NamedSqlUtils
    {
        public static Ibatis.ISqlStatementExecutor GetExecutor(string dataSourceName, string statementFullName) { throw new NotImplementedException(Pending.Designer); }
    }
}
