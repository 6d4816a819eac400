// Platform stand-in (part 4 of shared/design.md): the ORM's work over SQLite, read off the entity
// classes by reflection. A property's CLR type tells its kind: IList<entity> is a list (the child's
// table, through the child's reference back to its parent), an entity a reference (a column holding
// its key), a VALRELIOEnum an enum (its Value), byte[] a LOB (loaded only on request).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Mono.Data.Sqlite;
using VALRELIO.Runtime.Biz.Query;
using VALRELIO.Runtime.Config;
using VALRELIO.Runtime.Core.Databases;
using VALRELIO.Runtime.DataObject.Entity;
using VALRELIO.Runtime.DataObject.Enums;

namespace VALRELIO.Runtime.Biz.Service
{
    internal enum PropertyKind { Scalar, Enum, Lob, Reference, List }

    internal class EntityProperty
    {
        public string Name;
        public Type Type;
        public PropertyKind Kind;
        /// <summary>Reference: the referenced class; list: the element class.</summary>
        public Type Target;
        /// <summary>Reference: owned by the entity (inserted and deleted with it).</summary>
        public bool Composed;
        /// <summary>List: the child's property that points back at the owner.</summary>
        public string BackReference;
    }

    /// <summary>What the store knows of an entity class: its table, key and properties.</summary>
    internal class EntityModel
    {
        private static readonly Dictionary<Type, EntityModel> models = new Dictionary<Type, EntityModel>();

        public Type Type { get; private set; }
        public string Table { get; private set; }
        public string Key { get; private set; }
        public List<EntityProperty> Properties { get; private set; }

        public IEnumerable<EntityProperty> Of(PropertyKind kind) { return Properties.Where(p => p.Kind == kind); }

        public EntityProperty Property(string name) { return Properties.FirstOrDefault(p => p.Name == name); }

        public static EntityModel For(Type type)
        {
            lock (models)
            {
                EntityModel model;
                if (!models.TryGetValue(type, out model)) models[type] = model = new EntityModel(type);
                return model;
            }
        }

        private EntityModel(Type type)
        {
            Type = type;
            string name = EntityTypes.MetadataName(type) ?? type.Name;
            Table = name.Substring(name.LastIndexOf('.') + 1);
            var infos = type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.GetIndexParameters().Length == 0).ToList();
            Key = infos.Any(p => p.Name == "ID") ? "ID" : type.Name + "Id";
            Properties = new List<EntityProperty>();
            foreach (var info in infos)
            {
                var p = new EntityProperty { Name = info.Name, Type = info.PropertyType };
                Type element = ListElement(info.PropertyType);
                if (element != null)
                {
                    p.Kind = PropertyKind.List;
                    p.Target = element;
                    var back = element.GetProperties(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(c => c.PropertyType == type);
                    if (back == null) continue;
                    p.BackReference = back.Name;
                }
                else if (typeof(IEntity).IsAssignableFrom(info.PropertyType))
                {
                    p.Kind = PropertyKind.Reference;
                    p.Target = info.PropertyType;
                    bool parent = info.PropertyType.GetProperties().Any(c => ListElement(c.PropertyType) == type);
                    // The platform's own entities (users, departments) are shared: no entity owns them.
                    p.Composed = !parent && info.PropertyType.Assembly == type.Assembly && type.Assembly != typeof(EntityModel).Assembly;
                }
                else if (typeof(VALRELIOEnum).IsAssignableFrom(info.PropertyType)) p.Kind = PropertyKind.Enum;
                else if (info.PropertyType == typeof(byte[])) p.Kind = PropertyKind.Lob;
                else if (info.PropertyType.IsPrimitive || info.PropertyType == typeof(string) || info.PropertyType == typeof(DateTime)
                    || info.PropertyType == typeof(decimal) || info.PropertyType == typeof(MultilingualString)) p.Kind = PropertyKind.Scalar;
                else continue;
                Properties.Add(p);
            }
        }

        private static Type ListElement(Type type)
        {
            if (!type.IsGenericType) return null;
            var list = type.GetGenericTypeDefinition() == typeof(IList<>) ? type : type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IList<>));
            if (list == null) return null;
            var element = list.GetGenericArguments()[0];
            return typeof(IEntity).IsAssignableFrom(element) ? element : null;
        }

        public long KeyOf(IEntity entity)
        {
            object value;
            return entity.Values.TryGetValue(Key, out value) && value != null ? Convert.ToInt64(value, CultureInfo.InvariantCulture) : 0L;
        }
    }

    /// <summary>A page of a query view's rows with the number of all rows.</summary>
    internal class PagedList<T> : List<T>, IPagedList
    {
        public long TotalCount { get; set; }
    }

    /// <summary>Reads and writes entity graphs; each public member of the services opens its own connection.</summary>
    internal static class EntityStore
    {
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss";
        private static readonly string[] Operators = { "=", "<>", "!=", ">", "<", ">=", "<=", "like" };
        private static readonly Dictionary<string, HashSet<string>> columns = new Dictionary<string, HashSet<string>>();

        public static T Run<T>(Func<SqliteConnection, T> work)
        {
            using (var connection = SqliteDatabase.Open()) return work(connection);
        }

        public static T InTransaction<T>(Func<SqliteConnection, T> work)
        {
            using (var connection = SqliteDatabase.Open())
            using (var transaction = connection.BeginTransaction())
            {
                T result = work(connection);
                transaction.Commit();
                return result;
            }
        }

        // ---- SQL helpers -------------------------------------------------------------------

        public static string Quote(string name) { return "\"" + name.Replace("\"", "\"\"") + "\""; }

        /// <summary>The columns of a table or view (cached per database file).</summary>
        public static HashSet<string> Columns(SqliteConnection connection, string table)
        {
            string id = VALRELIOConfigurationManager.Get("DatabaseFile") + "|" + table;
            lock (columns)
            {
                HashSet<string> set;
                if (columns.TryGetValue(id, out set)) return set;
                set = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (var row in Rows(connection, "PRAGMA table_info(" + Quote(table) + ")")) set.Add((string)row["name"]);
                if (set.Count == 0) throw new InvalidOperationException("No table or view " + table + " in the database");
                return columns[id] = set;
            }
        }

        /// <summary>A value as the database holds it: enum -> Value, bool -> 1/0, entity -> key, date -> text.</summary>
        public static object ToDb(object value)
        {
            if (value == null) return DBNull.Value;
            var item = value as VALRELIOEnum;
            if (item != null) return item.Value;
            var entity = value as IEntity;
            if (entity != null)
            {
                long key = EntityModel.For(entity.GetType()).KeyOf(entity);
                return key == 0 ? (object)DBNull.Value : key;
            }
            if (value is bool) return (bool)value ? 1L : 0L;
            if (value is DateTime) return ((DateTime)value).ToString(DateFormat, CultureInfo.InvariantCulture);
            if (value is byte[] || value is string || value.GetType().IsPrimitive || value is decimal) return value;
            return value.ToString();
        }

        /// <summary>A database value as the property's type; null for NULL.</summary>
        public static object FromDb(object value, Type type)
        {
            if (value == null || value is DBNull) return null;
            if (typeof(VALRELIOEnum).IsAssignableFrom(type))
            {
                string text = Convert.ToString(value, CultureInfo.InvariantCulture);
                var items = EnumFactory.Items(type);
                return items.FirstOrDefault(e => e.Value == text) ?? items.FirstOrDefault(e => e.Name == text);
            }
            if (type == typeof(bool)) return value is string ? bool.Parse((string)value) : Convert.ToInt64(value, CultureInfo.InvariantCulture) != 0;
            if (type == typeof(DateTime))
                return value is DateTime ? value : DateTime.ParseExact((string)value, DateFormat, CultureInfo.InvariantCulture);
            if (type == typeof(MultilingualString)) return new MultilingualString(Convert.ToString(value, CultureInfo.InvariantCulture));
            if (type == typeof(byte[])) return (byte[])value;
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        private static SqliteCommand Command(SqliteConnection connection, string sql, IList<object> args)
        {
            var command = new SqliteCommand(sql, connection);
            for (int i = 0; i < args.Count; i++) command.Parameters.Add(new SqliteParameter("@p" + i, ToDb(args[i])));
            return command;
        }

        public static List<Dictionary<string, object>> Rows(SqliteConnection connection, string sql, params object[] args)
        {
            var rows = new List<Dictionary<string, object>>();
            using (var command = Command(connection, sql, args))
            using (var reader = command.ExecuteReader())
                while (reader.Read())
                {
                    var row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                    for (int i = 0; i < reader.FieldCount; i++) row[reader.GetName(i)] = reader.GetValue(i);
                    rows.Add(row);
                }
            return rows;
        }

        public static int Execute(SqliteConnection connection, string sql, params object[] args)
        {
            using (var command = Command(connection, sql, args)) return command.ExecuteNonQuery();
        }

        public static object Scalar(SqliteConnection connection, string sql, params object[] args)
        {
            using (var command = Command(connection, sql, args)) return command.ExecuteScalar();
        }

        /// <summary>A filter as " WHERE ..." over the table's columns, its values added to args; "" for none.</summary>
        public static string Where(SqliteConnection connection, string table, Filter filter, List<object> args)
        {
            return filter == null ? "" : " WHERE " + Condition(Columns(connection, table), filter, args);
        }

        private static string Condition(HashSet<string> known, Filter filter, List<object> args)
        {
            if (filter.Left != null) return "(" + Condition(known, filter.Left, args) + " AND " + Condition(known, filter.Right, args) + ")";
            if (filter.Property == null || !known.Contains(filter.Property)) throw new ArgumentException("No column " + filter.Property + " to filter on");
            string op = (filter.Operator ?? "=").Trim().ToLowerInvariant();
            if (!Operators.Contains(op)) throw new ArgumentException("Unknown operator " + filter.Operator);
            object value = filter.Value;
            if (value == null)
            {
                if (op == "=") return Quote(filter.Property) + " IS NULL";
                if (op == "<>" || op == "!=") return Quote(filter.Property) + " IS NOT NULL";
                throw new ArgumentException("Operator " + op + " takes a value");
            }
            args.Add(value);
            return Quote(filter.Property) + " " + op.ToUpperInvariant() + " @p" + (args.Count - 1);
        }

        // ---- Reading ---------------------------------------------------------------------------

        private static IEntity Create(Type type)
        {
            return (IEntity)Activator.CreateInstance(type, true);
        }

        /// <summary>Sets the row's scalar and enum values (not LOBs) into the bag, the state untouched.</summary>
        private static void Fill(IEntity entity, EntityModel model, Dictionary<string, object> row)
        {
            foreach (var p in model.Properties)
            {
                object value;
                if ((p.Kind == PropertyKind.Scalar || p.Kind == PropertyKind.Enum) && row.TryGetValue(p.Name, out value) && !(value is DBNull))
                    entity.Values[p.Name] = FromDb(value, p.Type);
            }
        }

        private static List<long> Keys(SqliteConnection connection, EntityModel model, string column, long value)
        {
            return Rows(connection, "SELECT " + Quote(model.Key) + " FROM " + Quote(model.Table) + " WHERE " + Quote(column) + " = @p0 ORDER BY 1", value)
                .Select(r => Convert.ToInt64(r[model.Key], CultureInfo.InvariantCulture)).ToList();
        }

        /// <summary>An entity with its lists and references (null for an unknown key); each object once per load.</summary>
        public static IEntity Load(SqliteConnection connection, Type type, long key, Dictionary<string, IEntity> loaded)
        {
            string id = type.FullName + "#" + key;
            IEntity entity;
            if (loaded.TryGetValue(id, out entity)) return entity;
            var model = EntityModel.For(type);
            var rows = Rows(connection, "SELECT * FROM " + Quote(model.Table) + " WHERE " + Quote(model.Key) + " = @p0", key);
            if (rows.Count == 0) return null;
            entity = Create(type);
            loaded[id] = entity;
            Fill(entity, model, rows[0]);
            foreach (var p in model.Of(PropertyKind.Reference))
            {
                object value;
                if (!rows[0].TryGetValue(p.Name, out value) || value is DBNull) continue;
                var target = Load(connection, p.Target, Convert.ToInt64(value, CultureInfo.InvariantCulture), loaded);
                if (target != null) entity.Values[p.Name] = target;
            }
            foreach (var p in model.Of(PropertyKind.List))
            {
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(p.Target));
                foreach (long child in Keys(connection, EntityModel.For(p.Target), p.BackReference, key))
                    list.Add(Load(connection, p.Target, child, loaded));
                entity.Values[p.Name] = list;
            }
            entity.State = EntityState.Unchanged;
            return entity;
        }

        /// <summary>One row's non-LOB columns; references as objects holding their key.</summary>
        public static IEntity Select(SqliteConnection connection, Type type, long key)
        {
            var model = EntityModel.For(type);
            var known = Columns(connection, model.Table);
            var names = model.Properties.Where(p => p.Kind != PropertyKind.List && p.Kind != PropertyKind.Lob && known.Contains(p.Name))
                .Select(p => p.Name).ToList();
            var rows = Rows(connection, "SELECT " + string.Join(", ", names.Select(Quote)) + " FROM " + Quote(model.Table) + " WHERE " + Quote(model.Key) + " = @p0", key);
            if (rows.Count == 0) return null;
            var entity = Create(type);
            Fill(entity, model, rows[0]);
            foreach (var p in model.Of(PropertyKind.Reference))
            {
                object value;
                if (!rows[0].TryGetValue(p.Name, out value) || value is DBNull) continue;
                var target = Create(p.Target);
                target.Values[EntityModel.For(p.Target).Key] = Convert.ToInt64(value, CultureInfo.InvariantCulture);
                entity.Values[p.Name] = target;
            }
            entity.State = EntityState.Unchanged;
            return entity;
        }

        /// <summary>Rows of a table or query view mapped onto its class (column = property), ordered by the first column.</summary>
        public static IList View(SqliteConnection connection, Type type, Filter filter, int limit, int offset, IList into)
        {
            var model = EntityModel.For(type);
            var args = new List<object>();
            string sql = "SELECT * FROM " + Quote(model.Table) + Where(connection, model.Table, filter, args) + " ORDER BY 1";
            if (limit > 0)
            {
                args.Add(limit);
                args.Add(offset);
                sql += " LIMIT @p" + (args.Count - 2) + " OFFSET @p" + (args.Count - 1);
            }
            foreach (var row in Rows(connection, sql, args.ToArray()))
            {
                var entity = Create(type);
                Fill(entity, model, row);
                entity.State = EntityState.Unchanged;
                into.Add(entity);
            }
            return into;
        }

        public static long Count(SqliteConnection connection, Type type, Filter filter)
        {
            var model = EntityModel.For(type);
            var args = new List<object>();
            string sql = "SELECT COUNT(*) FROM " + Quote(model.Table) + Where(connection, model.Table, filter, args);
            return Convert.ToInt64(Scalar(connection, sql, args.ToArray()), CultureInfo.InvariantCulture);
        }

        public static void ExpandLobs(SqliteConnection connection, IEntity entity, string[] properties)
        {
            var model = EntityModel.For(entity.GetType());
            var known = Columns(connection, model.Table);
            foreach (string name in properties)
            {
                var p = model.Property(name);
                if (p == null || p.Kind != PropertyKind.Lob || !known.Contains(name)) throw new ArgumentException("No LOB " + name + " in " + model.Table);
            }
            if (properties.Length == 0) return;
            var rows = Rows(connection, "SELECT " + string.Join(", ", properties.Select(Quote)) + " FROM " + Quote(model.Table) + " WHERE " + Quote(model.Key) + " = @p0", model.KeyOf(entity));
            if (rows.Count == 0) return;
            foreach (string name in properties) entity.Values[name] = rows[0][name] is DBNull ? null : (byte[])rows[0][name];
        }

        // ---- Writing ---------------------------------------------------------------------------

        /// <summary>The bag's values that have a column (lists and the unset key left out), the back reference set to the parent.</summary>
        private static List<KeyValuePair<string, object>> RowValues(SqliteConnection connection, IEntity entity, EntityModel model, string backReference, long parentKey)
        {
            var known = Columns(connection, model.Table);
            var values = new List<KeyValuePair<string, object>>();
            foreach (var pair in entity.Values)
            {
                var p = model.Property(pair.Key);
                if (p == null || p.Kind == PropertyKind.List || !known.Contains(p.Name) || p.Name == backReference) continue;
                if (p.Name == model.Key && model.KeyOf(entity) == 0) continue;
                values.Add(new KeyValuePair<string, object>(p.Name, pair.Value));
            }
            if (backReference != null && known.Contains(backReference)) values.Add(new KeyValuePair<string, object>(backReference, parentKey));
            return values;
        }

        private static long InsertRow(SqliteConnection connection, IEntity entity, EntityModel model, string backReference, long parentKey)
        {
            var values = RowValues(connection, entity, model, backReference, parentKey);
            string sql = values.Count == 0 ? "INSERT INTO " + Quote(model.Table) + " DEFAULT VALUES"
                : "INSERT INTO " + Quote(model.Table) + " (" + string.Join(", ", values.Select(v => Quote(v.Key))) + ") VALUES ("
                  + string.Join(", ", values.Select((v, i) => "@p" + i)) + ")";
            Execute(connection, sql, values.Select(v => v.Value).ToArray());
            long key = model.KeyOf(entity);
            if (key == 0)
            {
                key = Convert.ToInt64(Scalar(connection, "SELECT last_insert_rowid()"), CultureInfo.InvariantCulture);
                var keyProperty = model.Property(model.Key);
                entity.Values[model.Key] = keyProperty == null ? key : Convert.ChangeType(key, keyProperty.Type, CultureInfo.InvariantCulture);
            }
            return key;
        }

        /// <summary>Updates the columns whose values the bag holds; the rows written.</summary>
        public static int UpdateRow(SqliteConnection connection, IEntity entity, EntityModel model, string backReference, long parentKey)
        {
            var values = RowValues(connection, entity, model, backReference, parentKey).Where(v => v.Key != model.Key).ToList();
            if (values.Count == 0) return 0;
            var args = values.Select(v => v.Value).ToList();
            args.Add(model.KeyOf(entity));
            return Execute(connection, "UPDATE " + Quote(model.Table) + " SET " + string.Join(", ", values.Select((v, i) => Quote(v.Key) + " = @p" + i))
                + " WHERE " + Quote(model.Key) + " = @p" + values.Count, args.ToArray());
        }

        private static IEnumerable<IEntity> Children(IEntity entity, EntityProperty list)
        {
            object value;
            return entity.Values.TryGetValue(list.Name, out value) && value != null ? ((IEnumerable)value).OfType<IEntity>().ToList() : new List<IEntity>();
        }

        private static IEntity Referenced(IEntity entity, EntityProperty reference)
        {
            object value;
            return entity.Values.TryGetValue(reference.Name, out value) ? value as IEntity : null;
        }

        /// <summary>Inserts the entity with what it composes (a composed reference whose key is set is kept as that key); the new key.</summary>
        public static long Insert(SqliteConnection connection, IEntity entity, string backReference, long parentKey, ref int count)
        {
            var model = EntityModel.For(entity.GetType());
            foreach (var p in model.Of(PropertyKind.Reference).Where(r => r.Composed))
            {
                var target = Referenced(entity, p);
                if (target != null && EntityModel.For(target.GetType()).KeyOf(target) == 0) Insert(connection, target, null, 0, ref count);
            }
            long key = InsertRow(connection, entity, model, backReference, parentKey);
            count++;
            foreach (var p in model.Of(PropertyKind.List))
                foreach (var child in Children(entity, p)) Insert(connection, child, p.BackReference, key, ref count);
            entity.State = EntityState.Unchanged;
            return key;
        }

        /// <summary>Walks the graph and acts on each entity by its state; a modified entity without a key is
        /// inserted; a composed entity that an update replaces (or clears) is deleted.</summary>
        public static void Save(SqliteConnection connection, IEntity entity, string backReference, long parentKey, ref int count)
        {
            var model = EntityModel.For(entity.GetType());
            long key = model.KeyOf(entity);
            if (entity.State == EntityState.Deleted)
            {
                if (key != 0) count += Delete(connection, model, key);
                entity.State = EntityState.Unchanged;
                return;
            }
            foreach (var p in model.Of(PropertyKind.Reference).Where(r => r.Composed))
            {
                var target = Referenced(entity, p);
                if (target != null) Save(connection, target, null, 0, ref count);
            }
            if (entity.State == EntityState.Created || (entity.State == EntityState.Modified && key == 0))
            {
                key = InsertRow(connection, entity, model, backReference, parentKey);
                count++;
            }
            else if (entity.State == EntityState.Modified)
            {
                var replaced = ComposedKeys(connection, model, key).Where(r => entity.Values.ContainsKey(r.Key.Name)
                    && !Equals(ToDb(entity.Values[r.Key.Name]), r.Value)).ToList();
                count += UpdateRow(connection, entity, model, backReference, parentKey);
                foreach (var r in replaced) count += Delete(connection, EntityModel.For(r.Key.Target), r.Value);
            }
            foreach (var p in model.Of(PropertyKind.List))
                foreach (var child in Children(entity, p)) Save(connection, child, p.BackReference, key, ref count);
            entity.State = EntityState.Unchanged;
        }

        /// <summary>Deletes a row with its lists and composed references; the rows deleted.</summary>
        public static int Delete(SqliteConnection connection, EntityModel model, long key)
        {
            int count = 0;
            foreach (var p in model.Of(PropertyKind.List))
            {
                var child = EntityModel.For(p.Target);
                foreach (long childKey in Keys(connection, child, p.BackReference, key)) count += Delete(connection, child, childKey);
            }
            var owned = ComposedKeys(connection, model, key);
            count += Execute(connection, "DELETE FROM " + Quote(model.Table) + " WHERE " + Quote(model.Key) + " = @p0", key);
            foreach (var pair in owned) count += Delete(connection, EntityModel.For(pair.Key.Target), pair.Value);
            return count;
        }

        /// <summary>The keys that a row holds of the entities it composes.</summary>
        private static List<KeyValuePair<EntityProperty, long>> ComposedKeys(SqliteConnection connection, EntityModel model, long key)
        {
            var known = Columns(connection, model.Table);
            var composed = model.Of(PropertyKind.Reference).Where(p => p.Composed && known.Contains(p.Name)).ToList();
            var keys = new List<KeyValuePair<EntityProperty, long>>();
            if (composed.Count > 0)
                foreach (var row in Rows(connection, "SELECT " + string.Join(", ", composed.Select(p => Quote(p.Name))) + " FROM " + Quote(model.Table) + " WHERE " + Quote(model.Key) + " = @p0", key))
                    foreach (var p in composed)
                        if (!(row[p.Name] is DBNull)) keys.Add(new KeyValuePair<EntityProperty, long>(p, Convert.ToInt64(row[p.Name], CultureInfo.InvariantCulture)));
            return keys;
        }

        public static int DeleteWhere(SqliteConnection connection, Type type, Filter filter)
        {
            var model = EntityModel.For(type);
            var args = new List<object>();
            string sql = "SELECT " + Quote(model.Key) + " FROM " + Quote(model.Table) + Where(connection, model.Table, filter, args);
            return Rows(connection, sql, args.ToArray()).Sum(r => Delete(connection, model, Convert.ToInt64(r[model.Key], CultureInfo.InvariantCulture)));
        }

        /// <summary>The next value of a named sequence (the platform's Sequence table), from 1.</summary>
        public static long NextSequence(SqliteConnection connection, string name)
        {
            Execute(connection, "INSERT OR IGNORE INTO \"Sequence\" (\"Name\", \"Value\") VALUES (@p0, 0)", name);
            Execute(connection, "UPDATE \"Sequence\" SET \"Value\" = \"Value\" + 1 WHERE \"Name\" = @p0", name);
            return Convert.ToInt64(Scalar(connection, "SELECT \"Value\" FROM \"Sequence\" WHERE \"Name\" = @p0", name), CultureInfo.InvariantCulture);
        }
    }
}
