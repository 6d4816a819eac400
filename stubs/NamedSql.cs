// Platform stand-in (part 6 of shared/design.md): named SQL. NamedSqlUtils gives an executor for a
// statement of the metadata's named SQL ("Namespace.Statement"); its command holds the statement's
// GSql text and one GSqlParameter for each parameter the text names, and runs on the SQLite file
// (translated by the SQLite dialect, values bound), mapping rows through the statement's result map.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Mono.Data.Sqlite;
using VALRELIO.Runtime.Core.Databases;
using VALRELIO.Runtime.DataObject;
using VALRELIO.Runtime.DataObject.Entity;
using VALRELIO.Runtime.DataObject.Enums;
using VALRELIO.Runtime.GSql.Dialect;
using VALRELIO.Runtime.Metadata.Model.NamedSql;

namespace VALRELIO.Runtime.GSql.Client.ADO
{
    /// <summary>
    /// Resolves a "Namespace.Statement" name against the metadata and runs that statement on the
    /// SQLite file. GetExecutor splits the name at its last dot and finds the named SQL and then
    /// the statement, throwing ArgumentException when either is absent. GetDbCommand builds a
    /// GSqlCommand with one parameter for each name in the text. Each parameter's DbType is parsed
    /// from its declared type name, its value goes through ToDbType, and a value not given is null.
    /// Each execution opens a connection of its own, translates the text through the SQLite dialect
    /// and binds every parameter under a ":" prefix; ExecuteReader leaves closing that connection
    /// to the reader. QueryForList accepts only a select statement and maps each row onto a new T
    /// through the result map, putting columns with no settable property into an entity's Values
    /// and marking entities Unchanged.
    /// </summary>
    public class GSqlParameterCollection : ArrayList, IDataParameterCollection
    {
        public object this[string parameterName]
        {
            get { return this[IndexOf(parameterName)]; }
            set { this[IndexOf(parameterName)] = value; }
        }

        public bool Contains(string parameterName) { return IndexOf(parameterName) >= 0; }

        public int IndexOf(string parameterName)
        {
            for (int i = 0; i < Count; i++)
                if (((IDataParameter)this[i]).ParameterName == parameterName) return i;
            return -1;
        }

        public void RemoveAt(string parameterName) { RemoveAt(IndexOf(parameterName)); }
    }

    /// <summary>A command whose text is GSql; it runs on the SQLite file of the "default" data source.</summary>
    public class GSqlCommand : IDbCommand
    {
        private readonly GSqlParameterCollection parameters = new GSqlParameterCollection();

        public GSqlCommand() { CommandType = CommandType.Text; CommandTimeout = 30; }

        public string CommandText { get; set; }
        public int CommandTimeout { get; set; }
        public CommandType CommandType { get; set; }
        public IDbConnection Connection { get; set; }
        public IDbTransaction Transaction { get; set; }
        public UpdateRowSource UpdatedRowSource { get; set; }
        public IDataParameterCollection Parameters { get { return parameters; } }

        public IDbDataParameter CreateParameter() { return new GSqlParameter(); }
        public void Cancel() { }
        public void Prepare() { }
        public void Dispose() { }

        /// <summary>The SQLite command of this one, on a connection of its own.</summary>
        private SqliteCommand Native()
        {
            var command = SqliteDatabase.Open().CreateCommand();
            command.CommandText = GSqlDialect.Sqlite.TranslateGSql(CommandText);
            foreach (GSqlParameter p in parameters)
                command.Parameters.Add(new SqliteParameter(":" + p.ParameterName, p.Value ?? DBNull.Value));
            return command;
        }

        public IDataReader ExecuteReader() { return ExecuteReader(CommandBehavior.Default); }

        public IDataReader ExecuteReader(CommandBehavior behavior)
        {
            var command = Native();
            try { return command.ExecuteReader(behavior | CommandBehavior.CloseConnection); }
            catch { command.Connection.Dispose(); throw; }
        }

        public int ExecuteNonQuery()
        {
            using (var command = Native())
            using (command.Connection)
                return command.ExecuteNonQuery();
        }

        public object ExecuteScalar()
        {
            using (var command = Native())
            using (command.Connection)
                return command.ExecuteScalar();
        }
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
    using VALRELIO.Runtime.GSql.Client.ADO;

    public static class NamedSqlUtils
    {
        /// <summary>The executor of "Namespace.Statement" on the data source ("default", the only one).</summary>
        public static Ibatis.ISqlStatementExecutor GetExecutor(string dataSourceName, string statementFullName)
        {
            VALRELIO.Runtime.Core.Databases.VALRELIODbProviderFactory.GetDbProvider(dataSourceName);
            int dot = statementFullName == null ? -1 : statementFullName.LastIndexOf('.');
            if (dot < 0) throw new ArgumentException("A statement is named Namespace.Statement: " + statementFullName);
            string nameSpace = statementFullName.Substring(0, dot), name = statementFullName.Substring(dot + 1);
            var namedSql = MetadataHelper.GetEngine().TryGetObject<INamedSqlInfo>(nameSpace);
            if (namedSql == null) throw new ArgumentException("No named SQL " + nameSpace);
            var statement = namedSql.Statements.FirstOrDefault(s => s.Name == name);
            if (statement == null) throw new ArgumentException("No statement " + name + " in the named SQL " + nameSpace);
            return new StatementExecutor(namedSql, statement);
        }

        private class StatementExecutor : Ibatis.ISqlStatementExecutor
        {
            private readonly INamedSqlInfo namedSql;
            private readonly IStatementInfo statement;

            public StatementExecutor(INamedSqlInfo namedSql, IStatementInfo statement)
            {
                this.namedSql = namedSql;
                this.statement = statement;
            }

            /// <summary>The statement's GSql, and a parameter for each one it names, typed as declared; a
            /// value not given is null.</summary>
            public IDbCommand GetDbCommand(IDictionary<string, object> values)
            {
                var command = new GSqlCommand { CommandText = statement.Text };
                foreach (string name in GSqlDialect.ParameterNames(statement.Text))
                {
                    var declared = statement.Parameters.FirstOrDefault(p => p.Name == name);
                    if (declared == null) throw new InvalidOperationException("Statement " + statement.Name + " names the undeclared parameter " + name);
                    var type = (DbType)Enum.Parse(typeof(DbType), declared.ParamDataType, true);
                    object value;
                    if (values == null || !values.TryGetValue(name, out value)) value = null;
                    command.Parameters.Add(new GSqlParameter { ParameterName = name, GSqlDbType = type, Value = ToDbType(value, type) });
                }
                return command;
            }

            public IList<T> QueryForList<T>(IDictionary<string, object> values)
            {
                var select = statement as ISelectInfo;
                if (select == null) throw new InvalidOperationException("Statement " + statement.Name + " is no select");
                var map = namedSql.ResultMaps.First(m => m.Name == select.ResultMap);
                var list = new List<T>();
                using (var command = GetDbCommand(values))
                using (var reader = command.ExecuteReader())
                    while (reader.Read()) list.Add(Map<T>(reader, map));
                return list;
            }

            /// <summary>A row onto a new T: each result's column into its property (an entity's bag when
            /// the class has no settable property of that name); an entity comes back unchanged.</summary>
            private static T Map<T>(IDataRecord row, IResultMapInfo map)
            {
                var item = Activator.CreateInstance<T>();
                foreach (var result in map.Results)
                {
                    int ordinal = row.GetOrdinal(result.ColumnName);
                    object raw = row.IsDBNull(ordinal) ? null : row.GetValue(ordinal);
                    var property = typeof(T).GetProperty(result.PropertyName);
                    if (property != null && property.CanWrite) property.SetValue(item, ToClr(raw, property.PropertyType));
                    else if (item is IEntity) ((IEntity)item).Values[result.PropertyName] = raw;
                    else throw new InvalidOperationException(typeof(T).FullName + " has no property " + result.PropertyName);
                }
                if (item is IEntity) ((IEntity)item).State = EntityState.Unchanged;
                return item;
            }

            private static object ToDbType(object value, DbType type)
            {
                if (value == null || value is DBNull) return null;
                switch (type)
                {
                    case DbType.String: case DbType.AnsiString: case DbType.StringFixedLength: case DbType.AnsiStringFixedLength:
                        return Convert.ToString(value, CultureInfo.InvariantCulture);
                    case DbType.Int16: return Convert.ToInt16(value, CultureInfo.InvariantCulture);
                    case DbType.Int32: return Convert.ToInt32(value, CultureInfo.InvariantCulture);
                    case DbType.Int64: return Convert.ToInt64(value, CultureInfo.InvariantCulture);
                    case DbType.Decimal: return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    case DbType.Double: return Convert.ToDouble(value, CultureInfo.InvariantCulture);
                    case DbType.Boolean: return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
                    case DbType.DateTime: return Convert.ToDateTime(value, CultureInfo.InvariantCulture);
                    default: return value;
                }
            }

            /// <summary>A column's value as the property's type: enums by their stored value, a multilingual
            /// string from its text, dates from their text.</summary>
            private static object ToClr(object raw, Type type)
            {
                if (raw == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
                type = Nullable.GetUnderlyingType(type) ?? type;
                if (type.IsInstanceOfType(raw)) return raw;
                string text = Convert.ToString(raw, CultureInfo.InvariantCulture);
                if (typeof(VALRELIOEnum).IsAssignableFrom(type))
                {
                    var item = EnumFactory.Items(type).FirstOrDefault(e => e.Value == text);
                    if (item == null) throw new InvalidOperationException("No item of value " + text + " in " + type.FullName);
                    return item;
                }
                if (type == typeof(MultilingualString)) return new MultilingualString(text);
                if (type == typeof(DateTime)) return DateTime.Parse(text, CultureInfo.InvariantCulture);
                return Convert.ChangeType(raw, type, CultureInfo.InvariantCulture);
            }
        }
    }
}
