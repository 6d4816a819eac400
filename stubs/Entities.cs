// Platform stand-in (part 2 of shared/design.md): entities keep their values in a named bag, with a
// state that the store acts on. A new object is unchanged; a Set marks an unchanged one modified.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;

namespace VALRELIO.Runtime.DataObject.Entity
{
    public enum EntityState { Unchanged, Created, Modified, Deleted }

    public interface IEntity
    {
        string GetTypeName();
        IDictionary<string, object> Values { get; }
        EntityState State { get; set; }
    }

    [Serializable]
    public class SimpleEntity : IEntity
    {
        private readonly string typeName;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private EntityState state = EntityState.Unchanged;

        public SimpleEntity(string typeName) { this.typeName = typeName; }

        protected SimpleEntity(SerializationInfo info, StreamingContext context) { typeName = info.GetString("TypeName"); }

        public string GetTypeName() { return typeName; }

        public void SetCreated() { state = EntityState.Created; }

        public void SetModified() { state = EntityState.Modified; }

        IDictionary<string, object> IEntity.Values { get { return values; } }

        EntityState IEntity.State { get { return state; } set { state = value; } }
    }

    [Serializable]
    public class BaseEntity : SimpleEntity
    {
        public BaseEntity(string typeName) : base(typeName) { }

        protected BaseEntity(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    public interface IEntityKey
    {
        string TypeName { get; }
        object KeyValue { get; }
    }

    [Serializable]
    public class LongKey : IEntityKey
    {
        public LongKey(string typeName) { TypeName = typeName; }
        public LongKey(string typeName, long value) { TypeName = typeName; Value = value; }
        public string TypeName { get; private set; }
        public long Value { get; set; }
        object IEntityKey.KeyValue { get { return Value; } }
    }

    /// <summary>A text per culture; ToString gives the current culture's text, else the first one.</summary>
    [Serializable]
    public class MultilingualString
    {
        public MultilingualString() { Values = new Dictionary<string, string>(); }
        public MultilingualString(string text) : this() { SetValue(CultureInfo.CurrentCulture, text); }
        public Dictionary<string, string> Values { get; set; }

        public void SetValue(CultureInfo culture, string text) { Values[culture.Name] = text; }

        public override string ToString()
        {
            string text;
            if (Values.TryGetValue(CultureInfo.CurrentCulture.Name, out text)) return text;
            foreach (var v in Values.Values) return v;
            return null;
        }
    }
}

namespace VALRELIO.Runtime.DataObject.Extensions
{
    using VALRELIO.Runtime.DataObject.Entity;

    public static class EntityExtensions
    {
        public static object Get(this IEntity entity, string name)
        {
            object value;
            return entity.Values.TryGetValue(name, out value) ? value : null;
        }

        public static void Set(this IEntity entity, string name, object value)
        {
            entity.Values[name] = value;
            if (entity.State == EntityState.Unchanged) entity.State = EntityState.Modified;
        }

        public static long GetLong(this IEntity entity, string name)
        {
            object v = entity.Get(name);
            return v == null ? 0L : Convert.ToInt64(v, CultureInfo.InvariantCulture);
        }
        public static void SetLong(this IEntity entity, string name, long value) { entity.Set(name, value); }

        public static int GetInteger(this IEntity entity, string name)
        {
            object v = entity.Get(name);
            return v == null ? 0 : Convert.ToInt32(v, CultureInfo.InvariantCulture);
        }
        public static void SetInteger(this IEntity entity, string name, int value) { entity.Set(name, value); }

        public static string GetString(this IEntity entity, string name)
        {
            object v = entity.Get(name);
            return v == null ? null : Convert.ToString(v, CultureInfo.InvariantCulture);
        }
        public static void SetString(this IEntity entity, string name, string value) { entity.Set(name, value); }

        public static bool GetBoolean(this IEntity entity, string name)
        {
            object v = entity.Get(name);
            return v != null && Convert.ToBoolean(v, CultureInfo.InvariantCulture);
        }
        public static void SetBoolean(this IEntity entity, string name, bool value) { entity.Set(name, value); }

        public static DateTime GetDateTime(this IEntity entity, string name)
        {
            object v = entity.Get(name);
            return v == null ? DateTime.MinValue : Convert.ToDateTime(v, CultureInfo.InvariantCulture);
        }
        public static void SetDateTime(this IEntity entity, string name, DateTime value) { entity.Set(name, value); }

        public static byte[] GetBinary(this IEntity entity, string name) { return (byte[])entity.Get(name); }
        public static void SetBinary(this IEntity entity, string name, byte[] value) { entity.Set(name, value); }

        public static MultilingualString GetMultilingualString(this IEntity entity, string name)
        {
            object v = entity.Get(name);
            return v == null || v is MultilingualString ? (MultilingualString)v : new MultilingualString(v.ToString());
        }
        public static void SetMultilingualString(this IEntity entity, string name, MultilingualString value) { entity.Set(name, value); }

        public static IEntity GetEntity(this IEntity entity, string name) { return (IEntity)entity.Get(name); }
        public static void SetEntity<T>(this IEntity entity, string name, T value) where T : IEntity { entity.Set(name, value); }

        /// <summary>The list lives in the bag from its first read on; reading it changes no state.</summary>
        public static IList<T> GetList<T>(this IEntity entity, string name)
        {
            object v;
            if (!entity.Values.TryGetValue(name, out v) || v == null)
            {
                v = new List<T>();
                entity.Values[name] = v;
            }
            return (IList<T>)v;
        }
    }
}
