// Platform stand-in (part 6 of shared/design.md): GSql, the platform's generic SQL written over
// metadata names, its dialects and its selects over metadata (the named SQL executor is in NamedSql.cs).
// GSql here: SQL whose tables are metadata names in braces ({VALRELIO.Report.Test.ReportTestUser}),
// whose parameters are :name, and whose literals come from GSqlDialect.Literal. A dialect turns a
// metadata name into its table (the name's last part) and :name into its own parameter marker;
// a "quoted" identifier (a column alias) into its own quoting. Nothing inside a 'literal' is touched.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using VALRELIO.Runtime.DataObject;
using VALRELIO.Runtime.Metadata.Model;
using VALRELIO.Runtime.Metadata.Model.Entity;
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

        /// <summary>SQLite's dialect, for GSql that the stand-in runs itself: bare tables, :name bound by name.</summary>
        public static readonly GSqlDialect Sqlite = new SqliteDialect();

        /// <summary>A quoted identifier (a column alias) in this dialect.</summary>
        protected abstract string Quote(string identifier);

        /// <summary>A table in this dialect.</summary>
        protected virtual string Table(string table) { return Quote(table); }

        /// <summary>A parameter's marker in this dialect.</summary>
        protected abstract string Marker(string parameter);

        public virtual string TranslateGSql(string gsql) { return Walk(gsql, Table, Quote, Marker); }

        /// <summary>The parameters that GSql names, each once, in the order of their first place.</summary>
        public static IList<string> ParameterNames(string gsql)
        {
            var names = new List<string>();
            Walk(gsql, t => t, i => i, p => { if (!names.Contains(p)) names.Add(p); return p; });
            return names;
        }

        /// <summary>Copies GSql, handing each {Metadata.Name}'s table, "identifier" and :parameter to
        /// the given functions; 'literals' are copied as they are.</summary>
        private static string Walk(string gsql, Func<string, string> table, Func<string, string> identifier, Func<string, string> parameter)
        {
            if (gsql == null) throw new ArgumentNullException("gsql");
            var sb = new StringBuilder(gsql.Length);
            int i = 0;
            while (i < gsql.Length)
            {
                char c = gsql[i];
                if (c == '\'')
                {
                    int end = i + 1;
                    while (true)
                    {
                        end = gsql.IndexOf('\'', end);
                        if (end < 0) throw new FormatException("GSql literal not closed: " + gsql.Substring(i));
                        if (end + 1 < gsql.Length && gsql[end + 1] == '\'') end += 2;
                        else break;
                    }
                    sb.Append(gsql, i, end + 1 - i);
                    i = end + 1;
                }
                else if (c == '"' || c == '{')
                {
                    int end = gsql.IndexOf(c == '"' ? '"' : '}', i + 1);
                    if (end < 0) throw new FormatException("GSql name not closed: " + gsql.Substring(i));
                    string name = gsql.Substring(i + 1, end - i - 1);
                    sb.Append(c == '"' ? identifier(name) : table(name.Substring(name.LastIndexOf('.') + 1)));
                    i = end + 1;
                }
                else if (c == ':' && i + 1 < gsql.Length && (char.IsLetter(gsql[i + 1]) || gsql[i + 1] == '_') && (i == 0 || gsql[i - 1] != ':'))
                {
                    int end = i + 1;
                    while (end < gsql.Length && (char.IsLetterOrDigit(gsql[end]) || gsql[end] == '_')) end++;
                    sb.Append(parameter(gsql.Substring(i + 1, end - i - 1)));
                    i = end;
                }
                else sb.Append(gsql[i++]);
            }
            return sb.ToString();
        }
    }

    /// <summary>SQL Server: [Table], [identifier], @name.</summary>
    public class SqlServerDialect : GSqlDialect
    {
        protected override string Quote(string identifier) { return "[" + identifier.Replace("]", "]]") + "]"; }
        protected override string Marker(string parameter) { return "@" + parameter; }
    }

    /// <summary>Oracle: "Table", "identifier", :name.</summary>
    public class OracleDialect : GSqlDialect
    {
        protected override string Quote(string identifier) { return "\"" + identifier.Replace("\"", "\"\"") + "\""; }
        protected override string Marker(string parameter) { return ":" + parameter; }
    }

    /// <summary>Visual FoxPro: names bare, parameters positional (?).</summary>
    public class VisualFoxProDialect : GSqlDialect
    {
        protected override string Quote(string identifier) { return identifier; }
        protected override string Marker(string parameter) { return "?"; }
    }

    internal class SqliteDialect : GSqlDialect
    {
        protected override string Quote(string identifier) { return "\"" + identifier.Replace("\"", "\"\"") + "\""; }
        protected override string Table(string table) { return table; }
        protected override string Marker(string parameter) { return ":" + parameter; }
    }
}

namespace VALRELIO.Runtime.GSql.Client.Translator
{
    using VALRELIO.Runtime.GSql.Dialect;

    public static class TranslatorFactory
    {
        private static readonly Dictionary<NativeDb, IDialect> dialects = new Dictionary<NativeDb, IDialect>
        {
            { NativeDb.Sqlsvr, new SqlServerDialect() }, { NativeDb.Oracle, new OracleDialect() }, { NativeDb.VisualFoxPro, new VisualFoxProDialect() }
        };

        public static IDialect GetTranslator(NativeDb db)
        {
            IDialect dialect;
            if (!dialects.TryGetValue(db, out dialect)) throw new NotSupportedException("No GSql dialect for " + db);
            return dialect;
        }
    }
}

namespace VALRELIO.Runtime.GSql.Client.ADO
{
    /// <summary>A parameter of a GSql command: its name (without marker), value and type.</summary>
    public class GSqlParameter : IDbDataParameter
    {
        public GSqlParameter() { Direction = ParameterDirection.Input; SourceVersion = DataRowVersion.Current; }
        public string ParameterName { get; set; }
        public object Value { get; set; }
        public DbType GSqlDbType { get; set; }
        DbType IDataParameter.DbType { get { return GSqlDbType; } set { GSqlDbType = value; } }
        public ParameterDirection Direction { get; set; }
        public bool IsNullable { get { return true; } }
        public string SourceColumn { get; set; }
        public DataRowVersion SourceVersion { get; set; }
        public byte Precision { get; set; }
        public byte Scale { get; set; }
        public int Size { get; set; }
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
    using VALRELIO.Runtime.GSql.Dialect;

    /// <summary>The WHERE of a GSqlBuilder: its conditions, joined by AND.</summary>
    public class SelectBuilder
    {
        private readonly List<string> conditions = new List<string>();

        public void WHERE(string condition)
        {
            if (!string.IsNullOrWhiteSpace(condition)) conditions.Add(condition.Trim());
        }

        internal string ToGsql()
        {
            if (conditions.Count == 0) return string.Empty;
            return " WHERE " + (conditions.Count == 1 ? conditions[0] : string.Join(" AND ", conditions.Select(c => "(" + c + ")")));
        }
    }

    /// <summary>A select over a query entity's view: its columns, then joins and conditions that callers add.</summary>
    public class GSqlBuilder
    {
        private readonly string columns, from;

        internal GSqlBuilder(string columns, string from)
        {
            this.columns = columns;
            this.from = from;
            SelectBuilder = new SelectBuilder();
        }

        public SelectBuilder SelectBuilder { get; private set; }

        public string ToGsql() { return ToGsql(null); }

        /// <summary>The supplement's join goes after the FROM.</summary>
        public string ToGsql(SqlSupplement supplement)
        {
            string join = supplement == null ? string.Empty : supplement.Join.StrSufix.ToString().Trim();
            return "SELECT " + columns + " FROM " + from + (join.Length == 0 ? string.Empty : " " + join) + SelectBuilder.ToGsql();
        }
    }

    /// <summary>The rows of an entity whose link column equals a value: all its columns.</summary>
    public class GSqlCreater
    {
        private readonly string fullName, propertyName, parameter;

        public GSqlCreater(string fullName, string propertyName, string parameter)
        {
            this.fullName = fullName;
            this.propertyName = propertyName;
            this.parameter = parameter;
        }

        public string SQL()
        {
            var entity = GSQLHelper.Entity(fullName);
            var columns = entity.GetAllProperties().Where(p => !(p is ILinkPropertyInfo) || !((ILinkPropertyInfo)p).IsCollection).Select(GSQLHelper.Column);
            return "SELECT " + string.Join(", ", columns) + " FROM {" + fullName + "} WHERE "
                + GSQLHelper.Column(GSQLHelper.Property(entity, propertyName)) + " = " + GSQLHelper.Value(parameter);
        }
    }

    /// <summary>Writes GSql selects over metadata (see the top of this file). A multilingual column is
    /// selected once for each supported culture, under its alias followed by _culture.</summary>
    public static class GSQLHelper
    {
        /// <summary>An entity's select of the given property paths under their aliases, joined through link
        /// properties, where the root's column of propertyName equals value.</summary>
        public static string CreatSelectSQL(string fullName, IDictionary<string, string> names, string propertyName, object value)
        {
            var root = Entity(fullName);
            var columns = new List<string>();
            var joins = new StringBuilder();
            var tables = new Dictionary<string, string>();
            foreach (var pair in names)
            {
                string[] path = pair.Key.Split('.');
                if (path.Length != 2 && path.Length != 3) throw new ArgumentException("Property path " + pair.Key + " is neither x.Property nor x.Link.Property");
                var property = Property(root, path[1]);
                string table = "T0";
                if (path.Length == 3)
                {
                    var link = property as ILinkPropertyInfo;
                    if (link == null) throw new ArgumentException(fullName + "." + path[1] + " is no link property");
                    if (!tables.TryGetValue(link.Name, out table))
                    {
                        tables[link.Name] = table = "T" + (tables.Count + 1);
                        joins.Append(" LEFT JOIN {" + link.OppositeEntity.FullName + "} " + table + " ON " + (link.IsCollection
                            ? table + "." + link.OppositeProperty.Name + " = T0." + Column(root.EntityKey.KeyProperty)
                            : table + "." + Column(link.OppositeEntity.EntityKey.KeyProperty) + " = T0." + Column(link)));
                    }
                    property = Property(link.OppositeEntity, path[2]);
                }
                if (!(property is IPersistentPropertyInfo)) throw new ArgumentException(pair.Key + " ends in no column property");
                columns.AddRange(Aliased(table + "." + Column(property), property, pair.Value));
            }
            if (columns.Count == 0) throw new ArgumentException("No property to select from " + fullName);
            return "SELECT " + string.Join(", ", columns) + " FROM {" + fullName + "} T0" + joins
                + " WHERE T0." + Column(Property(root, propertyName)) + " = " + Value(value);
        }

        /// <summary>A select of the given properties (all when none is given) over the query entity's view.</summary>
        public static GSqlBuilder CreatSelectSQL(string fullName, IList<string> properties)
        {
            var query = MetadataHelper.GetEngine().TryGetObject<IQueryEntityInfo>(fullName);
            if (query == null) throw new ArgumentException("No query entity " + fullName);
            var names = properties.Where(p => !string.IsNullOrEmpty(p)).ToList();
            if (names.Count == 0) names = query.GetAllQueryProperties().Select(p => p.Name).ToList();
            var columns = names.SelectMany(n =>
            {
                var property = Property(query, n) as IQueryPropertyInfo;
                if (property == null) throw new ArgumentException(fullName + "." + n + " is no query property");
                return Aliased(property.ColumnName, property, property.IsMultilingual ? property.ColumnName : null);
            });
            return new GSqlBuilder(string.Join(", ", columns), "{" + fullName + "}");
        }

        internal static IEntityInfo Entity(string fullName)
        {
            var entity = MetadataHelper.GetEngine().TryGetObject<IPersistentEntityInfo>(fullName);
            if (entity == null) throw new ArgumentException("No entity " + fullName);
            return entity;
        }

        internal static IPropertyInfo Property(IEntityInfo entity, string name)
        {
            var property = string.IsNullOrEmpty(name) ? null : entity[name];
            if (property == null) throw new ArgumentException(((IRootMetadataObject)entity).FullName + " has no property '" + name + "'");
            return property;
        }

        /// <summary>A property's column: its own, or a single link's column of the referenced key.</summary>
        internal static string Column(IPropertyInfo property)
        {
            var persistent = property as IPersistentPropertyInfo;
            if (persistent != null) return persistent.ColumnName;
            var query = property as IQueryPropertyInfo;
            if (query != null) return query.ColumnName;
            var link = property as ILinkPropertyInfo;
            if (link == null || link.IsCollection) throw new ArgumentException(property.Name + " has no column");
            return link.Name;
        }

        /// <summary>A ':name' string is a parameter; any other value a literal.</summary>
        internal static string Value(object value)
        {
            var text = value as string;
            return text != null && text.StartsWith(":") ? text : GSqlDialect.Literal(value);
        }

        private static IEnumerable<string> Aliased(string column, IPropertyInfo property, string alias)
        {
            if (property.IsMultilingual)
                return VALRELIO.Runtime.Core.SystemInfo.Instance.SupportedCultureKeys.Select(c => column + " AS \"" + alias + "_" + c + "\"");
            return new[] { alias == null ? column : column + " AS \"" + alias + "\"" };
        }
    }
}

namespace VALRELIO.Runtime.Core.Databases
{
    public interface IGTPDbProvider
    {
        string DatabaseType { get; }
    }

    /// <summary>The one data source, "default"; its DatabaseType is the setting of that name.</summary>
    public static class VALRELIODbProviderFactory
    {
        public static IGTPDbProvider GetDbProvider(string name)
        {
            if (name != "default") throw new ArgumentException("No data source " + name);
            return new SettingProvider();
        }

        private class SettingProvider : IGTPDbProvider
        {
            public string DatabaseType { get { return VALRELIO.Runtime.Config.VALRELIOConfigurationManager.Get("DatabaseType"); } }
        }
    }
}
