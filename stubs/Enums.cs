// Platform stand-in (part 2 of shared/design.md): enums are registries of static instances by
// metadata name; Parse finds an item by name, ValueOf by value, both the same static instance.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace VALRELIO.Runtime.DataObject.Enums
{
    [Serializable]
    public class VALRELIOEnum
    {
        protected VALRELIOEnum(string metadataName, string name, string value, bool isDefault)
        {
            MetadataName = metadataName;
            Name = name;
            Value = value;
            EnumFactory.Register(this);
        }

        protected VALRELIOEnum(SerializationInfo info, StreamingContext context)
        {
            MetadataName = info.GetString("MetadataName");
            Name = info.GetString("Name");
            Value = info.GetString("Value");
        }

        public string MetadataName { get; private set; }
        public string Name { get; private set; }
        public string Value { get; private set; }

        public override string ToString() { return Name; }

        protected static ArrayList InnerGetEnumItems(string metadataName)
        {
            return new ArrayList(EnumFactory.Items(metadataName));
        }
    }

    public static class EnumFactory
    {
        private static readonly Dictionary<string, List<VALRELIOEnum>> registry = new Dictionary<string, List<VALRELIOEnum>>();
        private static bool loaded;

        internal static void Register(VALRELIOEnum item)
        {
            lock (registry)
            {
                List<VALRELIOEnum> items;
                if (!registry.TryGetValue(item.MetadataName, out items)) registry[item.MetadataName] = items = new List<VALRELIOEnum>();
                items.Add(item);
            }
        }

        /// <summary>Runs the static constructor of every enum class loaded, so that a look-up may be the first touch.</summary>
        private static void EnsureLoaded()
        {
            if (loaded) return;
            loaded = true;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = assembly.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var t in types)
                    if (t.IsSubclassOf(typeof(VALRELIOEnum))) RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            }
        }

        internal static List<VALRELIOEnum> Items(string metadataName)
        {
            List<VALRELIOEnum> items;
            lock (registry)
            {
                if (!registry.TryGetValue(metadataName, out items) && !loaded)
                {
                    EnsureLoaded();
                    registry.TryGetValue(metadataName, out items);
                }
            }
            return items ?? new List<VALRELIOEnum>();
        }

        /// <summary>The items of an enum class, by its type.</summary>
        public static List<VALRELIOEnum> Items(Type enumType)
        {
            RuntimeHelpers.RunClassConstructor(enumType.TypeHandle);
            lock (registry) return registry.Values.SelectMany(l => l).Where(e => e.GetType() == enumType).ToList();
        }

        public static VALRELIOEnum Parse(string metadataName, string name)
        {
            return Items(metadataName).FirstOrDefault(e => e.Name == name);
        }

        public static VALRELIOEnum ValueOf(string metadataName, string value)
        {
            return Items(metadataName).FirstOrDefault(e => e.Value == value);
        }
    }
}
