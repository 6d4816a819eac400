// Platform stand-in (parts 4 and 6 of shared/design.md): a criteria turned into a plain query whose
// condition is written as GSql over a query entity's columns, for SQL sent to the report server.
// That SQL has no channel for bound parameters, so values go through GSqlDialect.Literal.
using System;
using System.Linq;
using VALRELIO.Runtime.GSql.Dialect;
using VALRELIO.Runtime.Metadata.Model.Query;

namespace VALRELIO.Runtime.Biz.Query
{
    public partial class Criteria : IExtendConditionInfo
    {
        /// <summary>Joins that conditions added (the permission stand-in adds none).</summary>
        public string JoinSneppet { get { return string.Empty; } }

        public object ToQuery(IQueryEntityInfo queryEntity, bool withKey, string dataSourceName)
        {
            return new PlainQuery { Condition = Filter == null ? null : new Condition(Filter) };
        }

        private class PlainQuery : IPlainQuery
        {
            public Condition Condition { get; set; }
        }
    }

    public interface IExtendConditionInfo
    {
        string JoinSneppet { get; }
    }

    public interface IPlainQuery
    {
        Condition Condition { get; }
    }

    /// <summary>A criteria's condition, written as GSql over a query entity's columns.</summary>
    public class Condition
    {
        private static readonly string[] Operators = { "=", "<>", ">", "<", ">=", "<=", "LIKE" };
        private readonly Filter filter;

        public Condition(Filter filter) { this.filter = filter; }

        public string ToGSQLString(IQueryEntityInfo queryEntity) { return Write(filter, queryEntity); }

        private static string Write(Filter f, IQueryEntityInfo queryEntity)
        {
            if (f.Left != null) return "(" + Write(f.Left, queryEntity) + " AND " + Write(f.Right, queryEntity) + ")";
            var property = queryEntity.GetAllQueryProperties().FirstOrDefault(p => p.Name == f.Property);
            if (property == null) throw new ArgumentException("No property " + f.Property + " in " + queryEntity.FullName);
            string op = f.Operator.ToUpperInvariant();
            if (Array.IndexOf(Operators, op) < 0) throw new ArgumentException("No operator " + f.Operator);
            if (f.Value == null && (op == "=" || op == "<>")) return property.ColumnName + (op == "=" ? " IS NULL" : " IS NOT NULL");
            return property.ColumnName + " " + op + " " + GSqlDialect.Literal(f.Value);
        }
    }
}
