/*
 * Models a tree of metadata entries that round-trips through XmlSerializer. Each node holds scalar
 * fields written as child elements, a list of parameter definitions, a list of member properties
 * and a list of child nodes of the same type, so serializing one root writes the whole subtree.
 * The constructor creates all three lists, so a new node can be filled without null checks, and
 * empty lists serialize as empty wrapper elements. ToXMLString turns the node and everything below
 * it into an XML fragment rooted at entity, with no declaration and no namespace attributes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace VALRELIO.Report.Biz.XmlConfig
{
    [Serializable]
    [XmlRoot("entity")]
    public class MetadataPropertyTree
    {
        /// <summary>
        /// Backing list for MetadataParams; it starts non-null, but the setter stores whatever it
        /// is given, including null.
        /// </summary>
        private List<MetadataParam> metadataParams;

        /// <summary>
        /// Nested nodes, each a full tree of its own; they are serialized recursively as entity
        /// items inside childEntities, so depth is limited only by the data.
        /// </summary>
        private List<MetadataPropertyTree> childEntities;

        private List<MetadataPropertyNode> properties;

        /// <summary>
        /// 名称
        /// </summary>
        [XmlElement("name")]
        public string Name { get; set; }

        /// <summary>
        /// 元数据全名
        /// </summary>
        [XmlElement("fullName")]
        public string FullName { get; set; }


        /// <summary>
        /// 显示名称
        /// </summary>
        [XmlElement("text")]
        public string Text { get; set; }

        /// <summary>
        /// 数据源名称
        /// </summary>
        [XmlElement("dbAlias")]
        public string DBAlias { get; set; }

        /// <summary>
        /// 元数据的类型：实体，方法，属性
        /// </summary>
        [XmlElement("type")]
        public string Type { get; set; }

        /// <summary>
        /// 元数据相对于其父元数据中的属性名称，主要用于绑定查询时相应的查询参数名
        /// </summary>
        [XmlElement("propertyName")]
        public string PropertyName { get; set; }

        /// <summary>
        /// 该元数据服务的参数列表
        /// </summary>
        [XmlArrayItem("metadataParam")]
        [XmlArray("metadataParams")]
        public List<MetadataParam> MetadataParams
        {
            get { return metadataParams; }
            set { metadataParams = value; }
        }

        /// <summary>
        /// 子节点集合
        /// </summary>
        [XmlArrayItem("entity")]
        [XmlArray("childEntities")]
        public List<MetadataPropertyTree> ChildEntities
        {
            get { return childEntities; }
            set { childEntities = value; }
        }


        /// <summary>
        /// 成员对象列表
        /// </summary>
        [XmlArrayItem("property")]
        [XmlArray("properties")]
        public List<MetadataPropertyNode> Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public MetadataPropertyTree()
        {
            // All three lists are created here; XmlSerializer also needs this public parameterless
            // constructor to build instances when reading XML.
            properties = new List<MetadataPropertyNode>();
            childEntities = new List<MetadataPropertyTree>();
            MetadataParams = new List<MetadataParam>();
        }


        /// <summary>
        /// Builds a new serializer on each call from the runtime type, so an instance of a subclass
        /// is serialized with its own members.
        /// </summary>
        public string ToXMLString()
        {
            XmlSerializerFactory xsf = new XmlSerializerFactory();
            XmlSerializer xs = xsf.CreateSerializer(this.GetType());

            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace stops the serializer from adding its
            // default xmlns:xsi and xmlns:xsd attributes to the root element.
            ns.Add("", "");

            System.Xml.XmlWriterSettings writerSettings = new System.Xml.XmlWriterSettings();
            // Without the declaration, the result can be placed inside a larger XML document.
            writerSettings.OmitXmlDeclaration = true;
            // The writer must be disposed before the builder is read, because disposal flushes any
            // buffered output into it.
            using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(sb, writerSettings))
            {
                xs.Serialize(writer, this, ns);
            }
            return sb.ToString();
        }

        /// <summary>
        /// A named member of an entity, written as a property item with name and text elements.
        /// </summary>
        public class MetadataPropertyNode
        {
            /// <summary>
            /// 构造方法
            /// </summary>
            public MetadataPropertyNode()
            {
            }

            /// <summary>
            /// 构造方法
            /// </summary>
            /// <param name="name"></param>
            /// <param name="text"></param>
            public MetadataPropertyNode(string name, string text)
            {
                Name = name;
                Text = text;
            }
            /// <summary>
            /// 名称
            /// </summary>
            [XmlElement("name")]
            public string Name { get; set; }

            /// <summary>
            /// 属性显示名称
            /// </summary>
            [XmlElement("text")]
            public string Text { get; set; }
        }

        /// <summary>
        /// 元数据的参数定义
        /// </summary>
        public class MetadataParam
        {
            /// <summary>
            /// 参数项的唯一标识
            /// </summary>
            private string name;

            private string alias;

            /// <summary>
            /// 对参数项的说明
            /// </summary>
            private string description;

            /// <summary>
            /// 参数项的数据类型
            /// </summary>
            private string dataType;

            /// <summary>
            /// 参数项的唯一标识，在定义时需要使用大写的方式来定义
            /// </summary>
            [XmlElement("name")]
            public string Name
            {
                // A null value here, as with the other string members, is left out of the
                // serialized XML rather than written as an empty element.
                get { return name; }
                set { name = value; }
            }

            /// <summary>
            /// 参数别名，用来确定最终关联到 grid 中的某列名称
            /// </summary>
            [XmlElement("alias")]
            public string Alias
            {
                get { return alias; }
                set { alias = value; }
            }

            /// <summary>
            /// 参数项的说明，实际上真正起作用的，应当是对应元数据中的索引中的生成类型
            /// </summary>
            [XmlElement("description")]
            public string Description
            {
                get { return description; }
                set { description = value; }
            }

            /// <summary>
            /// 参数项的数据类型，有效的值将在对应的引用中有定义
            /// </summary>
            [XmlElement("dataType")]
            public string DataType
            {
                get { return dataType; }
                set { dataType = value; }
            }
        }
    }
}
