// Platform stand-in (part 4 of shared/design.md): the ORM's services, criteria and utilities over
// SQLite. A table per entity, named by the last part of its metadata name; a column per property.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using VALRELIO.Runtime.Biz.Query;
using VALRELIO.Runtime.Core.Loaders;
using VALRELIO.Runtime.DataObject.Entity;

namespace VALRELIO.Runtime.Biz.Service
{
    /// <summary>
    /// Entity services pass each read to EntityStore.Run and each write to
    /// EntityStore.InTransaction, turning a key into a long with Convert.ToInt64. EntityTypes finds
    /// entity and service classes by scanning the loaded, non-dynamic assemblies for a
    /// BusinessAttribute metadata name, and it caches the entity classes it finds. ServiceFactory
    /// keeps one instance per interface type or metadata name in a shared, locked dictionary, and
    /// it gives a QueryService for a name that has an entity class but no service class.
    /// CriteriaBuilder ANDs a QueryPlan's conditions into one Filter, using "=" when a condition
    /// has no operator.
    /// </summary>
    public interface IBusinessService { }

    public interface IBaseEntityService<K, T> : IBusinessService where T : IEntity
    {
        string DataSourceName { get; }
        T GetEntity(K key);
        T GetEntity(KeyCriteria<K> key);
        long InsertEntity(T entity);
        long SaveChanges(T entity);
        int UpdateEntity(T entity);
        int DeleteEntity(K key);
        int DeleteEntity(KeyCriteria<K> key);
        int GetEntityListCount(Criteria criteria);
    }

    /// <summary>What VALRELIOService.DeleteEntityByFilter needs of any entity service.</summary>
    public interface IEntityNamed
    {
        string EntityName { get; }
    }

    public abstract class BaseEntityService<K, T> : IBaseEntityService<K, T>, IEntityNamed where T : IEntity
    {
        protected BaseEntityService(string entityName) { EntityName = entityName; }

        public string EntityName { get; private set; }

        public string DataSourceName { get { return "default"; } }

        public T GetEntity(K key) { return GetEntity(new KeyCriteria<K>(key)); }

        public virtual T GetEntity(KeyCriteria<K> key)
        {
            return EntityStore.Run(c => (T)EntityStore.Load(c, typeof(T), Convert.ToInt64(key.Key), new Dictionary<string, IEntity>()));
        }

        public virtual long InsertEntity(T entity)
        {
            int count = 0;
            return EntityStore.InTransaction(c => EntityStore.Insert(c, entity, null, 0, ref count));
        }

        public virtual long SaveChanges(T entity)
        {
            return EntityStore.InTransaction(c => { int count = 0; EntityStore.Save(c, entity, null, 0, ref count); return (long)count; });
        }

        public virtual int UpdateEntity(T entity)
        {
            return EntityStore.InTransaction(c => EntityStore.UpdateRow(c, entity, EntityModel.For(entity.GetType()), null, 0));
        }

        protected virtual int DeleteEntity(KeyCriteria<K> key)
        {
            return EntityStore.InTransaction(c => EntityStore.Delete(c, EntityModel.For(typeof(T)), Convert.ToInt64(key.Key)));
        }

        int IBaseEntityService<K, T>.DeleteEntity(K key) { return DeleteEntity(new KeyCriteria<K>(key)); }

        int IBaseEntityService<K, T>.DeleteEntity(KeyCriteria<K> key) { return DeleteEntity(key); }

        public virtual int GetEntityListCount(Criteria criteria)
        {
            return (int)EntityStore.Run(c => EntityStore.Count(c, typeof(T), criteria == null ? null : criteria.Filter));
        }
    }

    public abstract class VALRELIOService : IBusinessService
    {
        protected abstract string GetMetadataName();

        public static int DeleteEntityByFilter(IBusinessService service, Filter filter)
        {
            var named = service as IEntityNamed;
            var type = named == null ? null : EntityTypes.Entity(named.EntityName);
            if (type == null) throw new ArgumentException("Not an entity's service: " + service);
            return EntityStore.InTransaction(c => EntityStore.DeleteWhere(c, type, filter));
        }
    }

    public interface IQueryService : IBusinessService
    {
        IList GetEntityList(Criteria criteria);
        IPagedList GetPagedEntityList(Criteria criteria, int pageSize, int pageIndex, bool count);
    }

    /// <summary>The service of a query view.</summary>
    public class QueryService : IQueryService, IEntityNamed
    {
        public QueryService(string entityName) { EntityName = entityName; }
        public string EntityName { get; private set; }
        private Type EntityType
        {
            get
            {
                var type = EntityTypes.Entity(EntityName);
                if (type == null) throw new InvalidOperationException("No class for " + EntityName);
                return type;
            }
        }

        public IList GetEntityList(Criteria criteria)
        {
            var type = EntityType;
            return EntityStore.Run(c => EntityStore.View(c, type, criteria == null ? null : criteria.Filter, 0, 0,
                (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type))));
        }

        /// <summary>Page pageIndex (from 0) of pageSize rows; TotalCount counts all rows when count is asked, else the page's.</summary>
        public IPagedList GetPagedEntityList(Criteria criteria, int pageSize, int pageIndex, bool count)
        {
            var type = EntityType;
            var filter = criteria == null ? null : criteria.Filter;
            return EntityStore.Run(c =>
            {
                var page = (IPagedList)Activator.CreateInstance(typeof(PagedList<>).MakeGenericType(type), true);
                EntityStore.View(c, type, filter, pageSize, pageSize * Math.Max(pageIndex, 0), page);
                page.GetType().GetProperty("TotalCount").SetValue(page, count ? EntityStore.Count(c, type, filter) : page.Count);
                return page;
            });
        }
    }

    /// <summary>Finds the classes of entities and services by their metadata name and type.</summary>
    public static class EntityTypes
    {
        private static IEnumerable<Type> AllTypes()
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.IsDynamic) continue;
                Type[] types;
                try { types = assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var t in types) yield return t;
            }
        }

        public static string MetadataName(Type type)
        {
            var business = (BusinessAttribute)Attribute.GetCustomAttribute(type, typeof(BusinessAttribute), false);
            return business == null ? null : business.MetadataName;
        }

        /// <summary>The entity class of a metadata name, or null.</summary>
        public static Type Entity(string metadataName)
        {
            lock (entities)
            {
                Type type;
                if (metadataName == null || !entities.TryGetValue(metadataName, out type))
                {
                    type = AllTypes().FirstOrDefault(t => typeof(IEntity).IsAssignableFrom(t) && !t.IsAbstract && MetadataName(t) == metadataName);
                    if (type != null) entities[metadataName] = type;
                }
                return type;
            }
        }

        private static readonly Dictionary<string, Type> entities = new Dictionary<string, Type>();

        internal static Type Implementation(Type type)
        {
            return AllTypes().FirstOrDefault(t => !t.IsAbstract && !t.IsInterface && type.IsAssignableFrom(t));
        }

        internal static Type Service(string metadataName)
        {
            return AllTypes().FirstOrDefault(t => !t.IsAbstract && !t.IsInterface && typeof(IBusinessService).IsAssignableFrom(t) && MetadataName(t) == metadataName);
        }
    }

    /// <summary>An interface resolves to the class that implements it, one instance each; a metadata
    /// name to that entity's service, or to the query view's service.</summary>
    public static class ServiceFactory
    {
        private static readonly Dictionary<object, object> instances = new Dictionary<object, object>();

        private static object Create(Type type)
        {
            return Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[0], null);
        }

        public static T GetService<T>() where T : class
        {
            lock (instances)
            {
                object service;
                if (!instances.TryGetValue(typeof(T), out service))
                {
                    var type = EntityTypes.Implementation(typeof(T));
                    if (type == null) throw new InvalidOperationException("No service implements " + typeof(T).FullName);
                    instances[typeof(T)] = service = Create(type);
                }
                return (T)service;
            }
        }

        public static object GetService(string metadataName)
        {
            lock (instances)
            {
                object service;
                if (!instances.TryGetValue(metadataName, out service))
                {
                    var type = EntityTypes.Service(metadataName);
                    if (type != null) service = Create(type);
                    else if (EntityTypes.Entity(metadataName) != null) service = new QueryService(metadataName);
                    else throw new InvalidOperationException("No service for " + metadataName);
                    instances[metadataName] = service;
                }
                return service;
            }
        }
    }
}

namespace VALRELIO.Runtime.Biz.Query
{
    public class KeyCriteria<K>
    {
        public KeyCriteria(K key) { Key = key; }
        public K Key { get; private set; }
    }

    /// <summary>A condition on properties: a leaf (property, operator, value) or two joined by AND.</summary>
    public class Filter
    {
        public string Property { get; private set; }
        public string Operator { get; private set; }
        public object Value { get; private set; }
        public Filter Left { get; private set; }
        public Filter Right { get; private set; }

        public Filter(string property, string op, object value) { Property = property; Operator = op; Value = value; }

        private Filter(Filter left, Filter right) { Left = left; Right = right; }

        public static Filter Equal(string property, object value) { return new Filter(property, "=", value); }

        public static Filter NotEqual(string property, object value) { return new Filter(property, "<>", value); }

        public static Filter operator &(Filter left, Filter right)
        {
            if (left == null) return right;
            if (right == null) return left;
            return new Filter(left, right);
        }
    }

    public partial class Criteria
    {
        public Filter Filter { get; private set; }
        public void SetFilter(Filter filter) { Filter = filter; }
    }

    public interface IPagedList : IList
    {
        long TotalCount { get; }
    }

    public class QueryCondition
    {
        public string Property { get; set; }
        public string Operator { get; set; }
        public object Value { get; set; }
    }

    /// <summary>The grid's query: which view, the page (Size 0: all rows) and its conditions.</summary>
    public class QueryPlan
    {
        public QueryPlan() { Conditions = new List<QueryCondition>(); }
        public string QueryEntity { get; set; }
        public int Size { get; set; }
        public int Index { get; set; }
        public List<QueryCondition> Conditions { get; set; }
    }

    public class CriteriaBuilder
    {
        private readonly QueryPlan plan;
        public CriteriaBuilder(QueryPlan plan) { this.plan = plan; }

        public Criteria ToCriteria()
        {
            Filter filter = null;
            foreach (var c in plan.Conditions ?? new List<QueryCondition>())
                filter &= new Filter(c.Property, string.IsNullOrEmpty(c.Operator) ? "=" : c.Operator, c.Value);
            var criteria = new Criteria();
            criteria.SetFilter(filter);
            return criteria;
        }
    }
}

namespace VALRELIO.Runtime.EntityService.Query
{
    /// <summary>Which properties a select reads; src/ asks for no narrowing, so a select reads every non-LOB column.</summary>
    public class ProjectionLookup { }
}

namespace VALRELIO.Runtime.EntityService
{
    using VALRELIO.Runtime.Biz.Service;
    using VALRELIO.Runtime.EntityService.Query;

    public static class EntityServiceUtils
    {
        public static long GetNextSequence(string name)
        {
            return EntityStore.InTransaction(c => EntityStore.NextSequence(c, name));
        }

        /// <summary>Loads the named LOB properties of the entity (by its key) into its bag.</summary>
        public static void ExpandLobProperties(string dataSourceName, IEntity entity, params string[] properties)
        {
            EntityStore.Run(c => { EntityStore.ExpandLobs(c, entity, properties ?? new string[0]); return 0; });
        }

        /// <summary>One row's non-LOB columns; null for an unknown key.</summary>
        public static T SelectEntity<T>(string dataSourceName, IEntityKey key, ProjectionLookup projection) where T : IEntity
        {
            return EntityStore.Run(c => (T)EntityStore.Select(c, typeof(T), Convert.ToInt64(key.KeyValue)));
        }
    }
}
