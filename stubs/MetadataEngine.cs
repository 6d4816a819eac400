// Platform stand-in (part 5 of shared/design.md): the metadata engine over the XML files of the
// metadata folder. Each file holds one root object, one of:
//   <entity fullName="A.B.C" key="ID" alias="..." description="...">
//     <property name="ID" type="Long" column="ID" multilingual="false" enum="(for type Enum)"/>
//     <link name="Items" entity="A.B.Item" opposite="C" relation="OneToMany" collection="true" compose="true"/>
//   <queryEntity fullName="A.B.CQuery" entity="A.B.C" key="ID"> <property ... visible="false"/>
//   <enum fullName="A.B.E"> <item name="male" value="1" alias="..."/>
//   <namedSql fullName="A.B.S"> <select name="St" resultMap="M"> <param name="id" type="Int64"/> <text>GSql</text>
//     and <resultMap name="M" class="A.B.C"> <result column="ID" property="ID"/>
//   <modelTree name="T"> <folder name="F" fullName="A.B"> <element type="Query|Entity|NamedSql" fullName="A.B.C"/>
// alias and description attributes are texts of the default culture; <alias culture="en-US">..</alias>
// (or <description ...>) children add other cultures. Types are BasicDataType names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using VALRELIO.Runtime.Core;
using VALRELIO.Runtime.Metadata.Model;
using VALRELIO.Runtime.Metadata.Model.Entity;
using VALRELIO.Runtime.Metadata.Model.Enums;
using VALRELIO.Runtime.Metadata.Model.NamedSql;
using VALRELIO.Runtime.Metadata.Model.Query;
using VALRELIO.Runtime.Metadata.ModelTree;

namespace VALRELIO.Runtime.Metadata.Engine
{
    /// <summary>The metadata of one folder, read once and checked: every name that an object refers to resolves.</summary>
    internal class XmlMetadataEngine : IMetadataEngine
    {
        private readonly Dictionary<string, object> objects = new Dictionary<string, object>();
        private readonly Dictionary<string, IModelTreeNode[]> trees = new Dictionary<string, IModelTreeNode[]>();

        public XmlMetadataEngine(string folder)
        {
            if (!Directory.Exists(folder)) throw new DirectoryNotFoundException("No metadata folder " + folder);
            var files = Directory.GetFiles(folder, "*.xml").OrderBy(f => f, StringComparer.Ordinal).ToList();
            var roots = files.Select(f => XDocument.Load(f).Root).ToList();
            foreach (var root in roots.Where(r => r.Name.LocalName != "modelTree"))
            {
                object item;
                switch (root.Name.LocalName)
                {
                    case "entity": item = new EntityInfo(root); break;
                    case "queryEntity": item = new QueryEntityInfo(root); break;
                    case "enum": item = new EnumInfo(root); break;
                    case "namedSql": item = new NamedSqlInfo(root); break;
                    default: throw new InvalidDataException("Unknown metadata element <" + root.Name.LocalName + ">");
                }
                string fullName = ((IRootMetadataObject)item).FullName;
                if (objects.ContainsKey(fullName)) throw new InvalidDataException("Metadata " + fullName + " is defined twice");
                objects[fullName] = item;
            }
            foreach (var item in objects.Values.OfType<IResolvable>()) item.Resolve(this);
            foreach (var root in roots.Where(r => r.Name.LocalName == "modelTree"))
                trees[Xml.Required(root, "name")] = root.Elements().Select(e => (IModelTreeNode)new ModelTreeNode(e, this)).ToArray();
        }

        public IModelTreeNode[] GetTreeNode(string treeName)
        {
            IModelTreeNode[] roots;
            return treeName != null && trees.TryGetValue(treeName, out roots) ? roots : null;
        }

        public object TryGetObject(string fullName)
        {
            object item;
            return fullName != null && objects.TryGetValue(fullName, out item) ? item : null;
        }

        public T TryGetObject<T>(string fullName) where T : class { return TryGetObject(fullName) as T; }

        internal T Get<T>(string fullName, string user) where T : class
        {
            var item = TryGetObject<T>(fullName);
            if (item == null) throw new InvalidDataException(user + " refers to " + fullName + ", which is no " + typeof(T).Name);
            return item;
        }
    }

    internal interface IResolvable
    {
        void Resolve(XmlMetadataEngine engine);
    }

    internal static class Xml
    {
        public static string Required(XElement e, string name)
        {
            var a = e.Attribute(name);
            if (a == null || a.Value.Length == 0) throw new InvalidDataException("<" + e.Name.LocalName + "> needs " + name);
            return a.Value;
        }

        public static string Optional(XElement e, string name, string otherwise = null)
        {
            var a = e.Attribute(name);
            return a == null ? otherwise : a.Value;
        }

        public static bool Flag(XElement e, string name) { return Optional(e, name) == "true"; }

        /// <summary>The attribute's text in the default culture, then child elements of the same name by culture.</summary>
        public static MultilingualField Field(XElement e, string name)
        {
            var field = new MultilingualField();
            var text = Optional(e, name);
            if (text != null) field.SetValue(CultureInfo.GetCultureInfo(SystemInfo.Instance.DefaultCultureKey), text);
            foreach (var child in e.Elements(name))
                field.SetValue(CultureInfo.GetCultureInfo(Required(child, "culture")), child.Value.Trim());
            return field;
        }

        public static string LastPart(string fullName) { return fullName.Substring(fullName.LastIndexOf('.') + 1); }
    }

    internal class MetadataObject : IMetadataObject
    {
        public MetadataObject(XElement e, string name)
        {
            Name = name;
            Alias = Xml.Field(e, "alias");
            Description = Xml.Field(e, "description");
        }

        public string Name { get; private set; }
        public IMultilingualField Alias { get; private set; }
        public IMultilingualField Description { get; private set; }
        public override string ToString() { return Name; }
    }

    internal class RootObject : MetadataObject, IRootMetadataObject
    {
        public RootObject(XElement e) : base(e, Xml.LastPart(Xml.Required(e, "fullName"))) { FullName = Xml.Required(e, "fullName"); }
        public string FullName { get; private set; }
    }

    internal class DataTypeInfo : IDataTypeInfo
    {
        public DataTypeInfo(BasicDataType basicType, string fullTypeName) { BasicType = basicType; FullTypeName = fullTypeName; }
        public BasicDataType BasicType { get; private set; }
        /// <summary>The enum's or entity's metadata name, else the basic type's name.</summary>
        public string FullTypeName { get; private set; }
    }

    /// <summary>A column property: of an entity's table or of a query entity's view.</summary>
    internal abstract class ColumnPropertyInfo : MetadataObject, IPropertyInfo, IResolvable
    {
        protected ColumnPropertyInfo(XElement e) : base(e, Xml.Required(e, "name"))
        {
            ColumnName = Xml.Optional(e, "column", Name);
            IsMultilingual = Xml.Flag(e, "multilingual");
            BasicDataType type;
            if (!Enum.TryParse(Xml.Required(e, "type"), out type)) throw new InvalidDataException("Property " + Name + " has an unknown type " + Xml.Required(e, "type"));
            DataType = new DataTypeInfo(type, type == BasicDataType.EnumType ? Xml.Required(e, "enum") : type.ToString());
        }

        public string ColumnName { get; private set; }
        public bool IsMultilingual { get; private set; }
        public IDataTypeInfo DataType { get; private set; }

        public void Resolve(XmlMetadataEngine engine)
        {
            if (DataType.BasicType == BasicDataType.EnumType) engine.Get<IEnumInfo>(DataType.FullTypeName, "Property " + Name);
        }
    }

    internal class PersistentPropertyInfo : ColumnPropertyInfo, IPersistentPropertyInfo
    {
        public PersistentPropertyInfo(XElement e) : base(e) { }
    }

    internal class QueryPropertyInfo : ColumnPropertyInfo, IQueryPropertyInfo
    {
        public QueryPropertyInfo(XElement e) : base(e) { IsVisible = Xml.Optional(e, "visible") != "false"; }
        public bool IsVisible { get; private set; }
    }

    internal class EntityKeyInfo : IEntityKeyInfo
    {
        public EntityKeyInfo(IEntityInfo entity, string propertyName)
        {
            PropertyName = propertyName;
            KeyProperty = entity[propertyName];
            if (KeyProperty == null) throw new InvalidDataException(((IRootMetadataObject)entity).FullName + " has no key property " + propertyName);
        }

        public string PropertyName { get; private set; }
        public IPropertyInfo KeyProperty { get; private set; }
    }

    internal class RelationInfo : IRelationInfo
    {
        public RelationType RelationType { get; set; }
        public IPersistentEntityInfo DestinationEntity { get; set; }
    }

    internal class LinkPropertyInfo : MetadataObject, ILinkPropertyInfo, IResolvable
    {
        private readonly string entityName, oppositeName;
        private readonly RelationInfo relation = new RelationInfo();

        public LinkPropertyInfo(XElement e, EntityInfo owner) : base(e, Xml.Required(e, "name"))
        {
            Owner = owner;
            entityName = Xml.Required(e, "entity");
            oppositeName = Xml.Optional(e, "opposite");
            IsCollection = Xml.Flag(e, "collection");
            IsCompose = Xml.Flag(e, "compose");
            IsAbstracted = Xml.Flag(e, "abstract");
            RelationType type;
            if (!Enum.TryParse(Xml.Optional(e, "relation", IsCollection ? "OneToMany" : "ManyToOne"), out type))
                throw new InvalidDataException("Link " + Name + " has an unknown relation");
            relation.RelationType = type;
            DataType = new DataTypeInfo(BasicDataType.Entity, entityName);
        }

        public EntityInfo Owner { get; private set; }
        public bool IsMultilingual { get { return false; } }
        public IDataTypeInfo DataType { get; private set; }
        public bool IsCollection { get; private set; }
        public bool IsCompose { get; private set; }
        public bool IsAbstracted { get; private set; }
        public IRelationInfo Relation { get { return relation; } }
        public IPersistentEntityInfo OppositeEntity { get; private set; }
        public ILinkPropertyInfo OppositeProperty { get; private set; }

        public void Resolve(XmlMetadataEngine engine)
        {
            string user = "Link " + Owner.FullName + "." + Name;
            OppositeEntity = relation.DestinationEntity = engine.Get<IPersistentEntityInfo>(entityName, user);
            if (oppositeName == null) return;
            OppositeProperty = OppositeEntity[oppositeName] as ILinkPropertyInfo;
            if (OppositeProperty == null || ((LinkPropertyInfo)OppositeProperty).entityName != Owner.FullName)
                throw new InvalidDataException(user + ": its opposite " + entityName + "." + oppositeName + " is no link back to " + Owner.FullName);
        }
    }

    internal class EntityInfo : RootObject, IPersistentEntityInfo, IResolvable
    {
        private readonly List<IPropertyInfo> properties;

        public EntityInfo(XElement e) : base(e)
        {
            properties = e.Elements().Where(p => p.Name == "property" || p.Name == "link")
                .Select(p => p.Name == "property" ? (IPropertyInfo)new PersistentPropertyInfo(p) : new LinkPropertyInfo(p, this)).ToList();
            EntityKey = new EntityKeyInfo(this, Xml.Optional(e, "key", "ID"));
        }

        public IEntityKeyInfo EntityKey { get; private set; }
        public IPropertyInfo this[string name] { get { return properties.FirstOrDefault(p => p.Name == name); } }
        public IList<IPropertyInfo> GetAllProperties() { return properties.AsReadOnly(); }
        public IList<ILinkPropertyInfo> GetAllLinkProperties() { return properties.OfType<ILinkPropertyInfo>().ToList(); }

        public void Resolve(XmlMetadataEngine engine)
        {
            foreach (var p in properties.OfType<IResolvable>()) p.Resolve(engine);
        }
    }

    /// <summary>A query entity: the columns of its view, which is named by the last part of its name.</summary>
    internal class QueryEntityInfo : RootObject, IQueryEntityInfo, IResolvable
    {
        private readonly List<IQueryPropertyInfo> properties;

        public QueryEntityInfo(XElement e) : base(e)
        {
            EntityName = Xml.Required(e, "entity");
            properties = e.Elements("property").Select(p => (IQueryPropertyInfo)new QueryPropertyInfo(p)).ToList();
            EntityKey = new EntityKeyInfo(this, Xml.Optional(e, "key", "ID"));
        }

        public string EntityName { get; private set; }
        public IEntityKeyInfo EntityKey { get; private set; }
        public IPropertyInfo this[string name] { get { return properties.FirstOrDefault(p => p.Name == name); } }
        public IList<IPropertyInfo> GetAllProperties() { return properties.Cast<IPropertyInfo>().ToList(); }
        public IList<IQueryPropertyInfo> GetAllQueryProperties() { return properties.AsReadOnly(); }

        public void Resolve(XmlMetadataEngine engine)
        {
            engine.Get<IPersistentEntityInfo>(EntityName, "Query entity " + FullName);
            foreach (var p in properties.OfType<IResolvable>()) p.Resolve(engine);
        }
    }

    internal class EnumItemInfo : MetadataObject, IEnumItemInfo
    {
        public EnumItemInfo(XElement e) : base(e, Xml.Required(e, "name")) { Value = Xml.Required(e, "value"); }
        public string Value { get; private set; }
    }

    internal class EnumInfo : RootObject, IEnumInfo
    {
        public EnumInfo(XElement e) : base(e) { Items = e.Elements("item").Select(i => (IEnumItemInfo)new EnumItemInfo(i)).ToList().AsReadOnly(); }
        public IList<IEnumItemInfo> Items { get; private set; }
    }

    internal class SqlParamInfo : MetadataObject, ISqlParamInfo
    {
        public SqlParamInfo(XElement e) : base(e, Xml.Required(e, "name")) { ParamDataType = Xml.Required(e, "type"); }
        /// <summary>A System.Data.DbType name.</summary>
        public string ParamDataType { get; private set; }
    }

    internal class StatementInfo : MetadataObject, IStatementInfo
    {
        public StatementInfo(XElement e) : base(e, Xml.Required(e, "name"))
        {
            Parameters = e.Elements("param").Select(p => (ISqlParamInfo)new SqlParamInfo(p)).ToList().AsReadOnly();
            var text = e.Element("text");
            if (text == null) throw new InvalidDataException("Statement " + Name + " has no <text>");
            Text = string.Join(" ", text.Value.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()).Where(l => l.Length > 0));
        }

        public IList<ISqlParamInfo> Parameters { get; private set; }
        /// <summary>The statement's GSql, its lines joined by single spaces.</summary>
        public string Text { get; private set; }
    }

    internal class SelectInfo : StatementInfo, ISelectInfo
    {
        public SelectInfo(XElement e) : base(e) { ResultMap = Xml.Required(e, "resultMap"); }
        public string ResultMap { get; private set; }
    }

    internal class ResultInfo : IResultInfo
    {
        public ResultInfo(XElement e) { ColumnName = Xml.Required(e, "column"); PropertyName = Xml.Optional(e, "property", ColumnName); }
        public string ColumnName { get; private set; }
        public string PropertyName { get; private set; }
    }

    internal class ResultMapInfo : IResultMapInfo
    {
        private readonly string className;

        public ResultMapInfo(XElement e)
        {
            Name = Xml.Required(e, "name");
            className = Xml.Required(e, "class");
            Results = e.Elements("result").Select(r => (IResultInfo)new ResultInfo(r)).ToList().AsReadOnly();
        }

        public string Name { get; private set; }
        public IRootMetadataObject RootMetadataObject { get; private set; }
        public IList<IResultInfo> Results { get; private set; }

        public void Resolve(XmlMetadataEngine engine, string user)
        {
            var entity = engine.Get<IEntityInfo>(className, user);
            foreach (var r in Results)
                if (entity[r.PropertyName] == null) throw new InvalidDataException(user + ": " + className + " has no property " + r.PropertyName);
            RootMetadataObject = entity;
        }
    }

    internal class NamedSqlInfo : RootObject, INamedSqlInfo, IResolvable
    {
        private static readonly string[] Commands = { "insert", "update", "delete" };

        public NamedSqlInfo(XElement e) : base(e)
        {
            Statements = e.Elements().Where(s => s.Name == "select" || Commands.Contains(s.Name.LocalName))
                .Select(s => (IStatementInfo)(s.Name == "select" ? new SelectInfo(s) : new StatementInfo(s))).ToList().AsReadOnly();
            ResultMaps = e.Elements("resultMap").Select(m => (IResultMapInfo)new ResultMapInfo(m)).ToList().AsReadOnly();
        }

        public IList<IStatementInfo> Statements { get; private set; }
        public IList<IResultMapInfo> ResultMaps { get; private set; }

        public void Resolve(XmlMetadataEngine engine)
        {
            foreach (ResultMapInfo map in ResultMaps) map.Resolve(engine, "Named SQL " + FullName);
            foreach (var select in Statements.OfType<ISelectInfo>())
                if (!ResultMaps.Any(m => m.Name == select.ResultMap))
                    throw new InvalidDataException("Named SQL " + FullName + "." + select.Name + " names no result map of its own");
        }
    }

    /// <summary>A folder, or an element that names an object; an element's alias is the object's own.</summary>
    internal class ModelTreeNode : IModelTreeNode
    {
        private static readonly Dictionary<string, Type> ElementTypes = new Dictionary<string, Type>
        {
            { "Query", typeof(IQueryEntityInfo) }, { "Entity", typeof(IPersistentEntityInfo) }, { "NamedSql", typeof(INamedSqlInfo) }
        };

        public ModelTreeNode(XElement e, XmlMetadataEngine engine)
        {
            if (e.Name == "folder")
            {
                LevelType = NodeLevel.Folder;
                Name = Xml.Required(e, "name");
                FullName = Xml.Optional(e, "fullName", Name);
                Alias = Xml.Field(e, "alias");
                Children = e.Elements().Select(c => (IModelTreeNode)new ModelTreeNode(c, engine)).ToArray();
            }
            else if (e.Name == "element")
            {
                LevelType = NodeLevel.Element;
                NodeType = Xml.Required(e, "type");
                FullName = Xml.Required(e, "fullName");
                Name = Xml.LastPart(FullName);
                Type type;
                if (!ElementTypes.TryGetValue(NodeType, out type)) throw new InvalidDataException("Tree element " + FullName + " has an unknown type " + NodeType);
                var item = engine.TryGetObject(FullName);
                if (item == null || !type.IsInstanceOfType(item)) throw new InvalidDataException("Tree element " + FullName + " is no " + NodeType);
                Alias = ((IMetadataObject)item).Alias;
                Children = new IModelTreeNode[0];
            }
            else throw new InvalidDataException("Unknown tree node <" + e.Name.LocalName + ">");
        }

        public string Name { get; private set; }
        public string FullName { get; private set; }
        public IMultilingualField Alias { get; private set; }
        public NodeLevel LevelType { get; private set; }
        public string NodeType { get; private set; }
        public bool HasChildren { get { return Children.Length > 0; } }
        public IModelTreeNode[] Children { get; private set; }
    }
}
