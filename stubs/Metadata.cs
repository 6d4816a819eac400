// Platform stand-in (part 5 of shared/design.md): the metadata engine over the XML files of the
// metadata folder (entities, query entities, named SQL, enums, model trees).
using System;
using System.Collections.Generic;
using System.Globalization;
using VALRELIO.Runtime.Metadata.Engine;
using VALRELIO.Runtime.Metadata.Model.Enums;

namespace VALRELIO.Runtime.Metadata.Model
{
    public enum BasicDataType { String, Integer, Long, Decimal, Boolean, DateTime, Binary, EnumType, Entity, Enum = EnumType }

    public interface IMultilingualField
    {
        void SetValue(CultureInfo culture, string value);
    }

    public class MultilingualField : IMultilingualField
    {
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();
        public void SetValue(CultureInfo culture, string value) { values[culture.Name] = value; }
        public Dictionary<string, string> Values { get { return values; } }

        public override string ToString()
        {
            string text;
            if (values.TryGetValue(CultureInfo.CurrentCulture.Name, out text)) return text;
            foreach (var v in values.Values) return v;
            return string.Empty;
        }
    }

    public interface IMetadataObject
    {
        string Name { get; }
        IMultilingualField Alias { get; }
        IMultilingualField Description { get; }
    }

    public interface IRootMetadataObject : IMetadataObject
    {
        string FullName { get; }
    }

    public interface IDataTypeInfo
    {
        BasicDataType BasicType { get; }
        string FullTypeName { get; }
    }
}

namespace VALRELIO.Runtime.Metadata.Model.Entity
{
    public enum RelationType { OneToOne, OneToMany, ManyToOne, ManyToMany }

    public interface IPropertyInfo : IMetadataObject
    {
        bool IsMultilingual { get; }
        IDataTypeInfo DataType { get; }
    }

    public interface IPersistentPropertyInfo : IPropertyInfo
    {
        string ColumnName { get; }
    }

    public interface IEntityKeyInfo
    {
        string PropertyName { get; }
        IPropertyInfo KeyProperty { get; }
    }

    public interface IEntityInfo : IRootMetadataObject
    {
        IEntityKeyInfo EntityKey { get; }
        IPropertyInfo this[string name] { get; }
        IList<IPropertyInfo> GetAllProperties();
    }

    public interface IPersistentEntityInfo : IEntityInfo
    {
        IList<ILinkPropertyInfo> GetAllLinkProperties();
    }

    public interface IRelationInfo
    {
        RelationType RelationType { get; }
        IPersistentEntityInfo DestinationEntity { get; }
    }

    public interface ILinkPropertyInfo : IPropertyInfo
    {
        bool IsCollection { get; }
        bool IsCompose { get; }
        bool IsAbstracted { get; }
        IRelationInfo Relation { get; }
        IPersistentEntityInfo OppositeEntity { get; }
        ILinkPropertyInfo OppositeProperty { get; }
    }
}

namespace VALRELIO.Runtime.Metadata.Model.Query
{
    using VALRELIO.Runtime.Metadata.Model.Entity;

    public interface IQueryPropertyInfo : IPropertyInfo
    {
        string ColumnName { get; }
        bool IsVisible { get; }
    }

    public interface IQueryEntityInfo : IEntityInfo
    {
        /// <summary>The metadata name of the entity the query is over.</summary>
        string EntityName { get; }
        IList<IQueryPropertyInfo> GetAllQueryProperties();
    }
}

namespace VALRELIO.Runtime.Metadata.Model.Enums
{
    public interface IEnumItemInfo : IMetadataObject
    {
        string Value { get; }
    }

    public interface IEnumInfo : IRootMetadataObject
    {
        IList<IEnumItemInfo> Items { get; }
    }
}

namespace VALRELIO.Runtime.Metadata.Model.NamedSql
{
    public interface ISqlParamInfo : IMetadataObject
    {
        string ParamDataType { get; }
    }

    public interface IStatementInfo : IMetadataObject
    {
        IList<ISqlParamInfo> Parameters { get; }
        string Text { get; }
    }

    public interface ISelectInfo : IStatementInfo
    {
        string ResultMap { get; }
    }

    public interface IResultInfo
    {
        string ColumnName { get; }
        string PropertyName { get; }
    }

    public interface IResultMapInfo
    {
        string Name { get; }
        IRootMetadataObject RootMetadataObject { get; }
        IList<IResultInfo> Results { get; }
    }

    public interface INamedSqlInfo : IRootMetadataObject
    {
        IList<IStatementInfo> Statements { get; }
        IList<IResultMapInfo> ResultMaps { get; }
    }
}

namespace VALRELIO.Runtime.Metadata.ModelTree
{
    public enum NodeLevel { Folder, Element }

    public interface IModelTreeNode
    {
        string Name { get; }
        string FullName { get; }
        Model.IMultilingualField Alias { get; }
        NodeLevel LevelType { get; }
        /// <summary>"Query", "Entity" or "NamedSql" for an element.</summary>
        string NodeType { get; }
        bool HasChildren { get; }
        IModelTreeNode[] Children { get; }
    }
}

namespace VALRELIO.Runtime.Metadata.Engine
{
    using VALRELIO.Runtime.Metadata.ModelTree;

    public interface IMetadataEngine
    {
        IModelTreeNode[] GetTreeNode(string treeName);
        object TryGetObject(string fullName);
        T TryGetObject<T>(string fullName) where T : class;
    }
}

namespace VALRELIO.Runtime.Core
{
    public class SystemInfo
    {
        public static readonly SystemInfo Instance = new SystemInfo();
        public string[] SupportedCultureKeys { get { return new[] { DefaultCultureKey }; } }
        public string DefaultCultureKey { get { return "zh-CN"; } }
    }
}

namespace VALRELIO.Runtime.DataObject
{
    public class MetadataHelper
    {
        public static readonly MetadataHelper Instance = new MetadataHelper();

        private static readonly Dictionary<string, IMetadataEngine> engines = new Dictionary<string, IMetadataEngine>();

        /// <summary>The metadata of the MetadataFolder setting, read once for each value of the setting.</summary>
        public static IMetadataEngine GetEngine()
        {
            string folder = VALRELIO.Runtime.Config.VALRELIOConfigurationManager.Get("MetadataFolder");
            if (string.IsNullOrEmpty(folder)) throw new InvalidOperationException("The MetadataFolder setting is not set");
            lock (engines)
            {
                IMetadataEngine engine;
                if (!engines.TryGetValue(folder, out engine)) engines[folder] = engine = new XmlMetadataEngine(folder);
                return engine;
            }
        }

        public IEnumInfo GetEnumInfo(string fullName) { return GetEngine().TryGetObject<IEnumInfo>(fullName); }
    }
}
