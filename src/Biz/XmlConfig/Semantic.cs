/*
 * Describes a query service as an XML document rooted at semantic: its SQL text, identifier,
 * data-source id, cache key and type. It also holds a list of named extension properties, each
 * with an optional list of enum key/value pairs, and a list of named arguments with initial
 * values. The constructors of Semantic and SemanticProperty create their lists up front, so
 * callers can append to them directly. ToXMLString serializes the object with the same settings as
 * the metadata tree, producing a fragment without an XML declaration or namespace attributes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace VALRELIO.Report.Biz.XmlConfig
{
    [Serializable]
    [XmlRoot("semantic")]
    public class Semantic
    {
        /// <summary>
        /// SQL脚本
        /// </summary>
        private String sql;

        /// <summary>
        /// 语义服务的ID
        /// </summary>
        private String id;

        /// <summary>
        /// 语义的类型
        /// </summary>
        private String semanticType;


        /// <summary>
        /// 语义服务的扩展属性列表
        /// </summary>
        private List<SemanticProperty> properties;

        /// <summary>
        /// 语义服务的参数列表
        /// </summary>
        private List<SemanticArg> semanticArgs;


        /// <summary>
        /// The SQL is stored as element text; the serializer escapes characters such as &lt; and
        /// &amp; in it, and reading the XML back restores them.
        /// </summary>
        [XmlElement("sql")]
        public String Sql
        {
            get { return sql; }
            set { sql = value; }
        }

        [XmlElement("id")]
        public String Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// 所属的数据源
        /// </summary>
        [XmlElement("dsId")]
        public String DsId { get; set; }

        /// <summary>
        /// Like the other string members, a null cache key produces no cacheKey element at all.
        /// </summary>
        [XmlElement("cacheKey")]
        public String CacheKey { get; set; }

        [XmlElement("semanticType")]
        public String SemanticType
        {
            get { return semanticType; }
            set { semanticType = value; }
        }

        /// <summary>
        /// 扩展属性列表
        /// </summary>
        [XmlArrayItem("prop")]
        [XmlArray("props")]
        public List<SemanticProperty> Properties
        {
            // The setter replaces the whole list; passing null makes the props element disappear
            // from the output.
            get { return properties; }
            set { properties = value; }
        }

        /// <summary>
        /// 参数列表
        /// </summary>
        [XmlArrayItem("semanticArg")]
        [XmlArray("semanticArgs")]
        public List<SemanticArg> SemanticArgs
        {
            get { return semanticArgs; }
            set { semanticArgs = value; }
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        public Semantic()
        {
            // When XML that has no props or semanticArgs element is deserialized, these lists stay
            // empty instead of becoming null.
            properties = new List<SemanticProperty>();
            semanticArgs = new List<SemanticArg>();
        }



        /// <summary>
        /// Creates the serializer on each call from the runtime type and writes into a
        /// StringBuilder.
        /// </summary>
        public String ToXMLString()
        {
            XmlSerializerFactory xsf = new XmlSerializerFactory();
            XmlSerializer xs = xsf.CreateSerializer(this.GetType());

            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // The empty prefix mapping suppresses the default xsi and xsd namespace attributes on
            // the root.
            ns.Add("", "");

            System.Xml.XmlWriterSettings writerSettings = new System.Xml.XmlWriterSettings();
            writerSettings.OmitXmlDeclaration = true;
            // Disposing the writer flushes it, and the builder is read only afterwards, so no
            // buffered text is lost.
            using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(sb, writerSettings))
            {
                xs.Serialize(writer, this, ns);
            }
            return sb.ToString();
        }

        /// <summary>
        /// 语义服务的参数定义
        /// </summary>
        public class SemanticProperty
        {
            /// <summary>
            /// 属性名称
            /// </summary>
            private String name;
            /// <summary>
            /// 属性值
            /// </summary>
            private String value;

            /// <summary>
            /// 枚举列表
            /// </summary>
            private List<EnumValue> enums;

            /// <summary>
            /// 属性名称
            /// </summary>
            [XmlElement("name")]
            public String Name
            {
                get { return name; }
                set { name = value; }
            }

            /// <summary>
            /// 属性值
            /// </summary>
            [XmlElement("value")]
            public String Value
            {
                // Inside the getter, value means the field, but in the setter it is the implicit
                // argument, so the setter has to write this.value to reach the field.
                get { return value; }
                set { this.value = value; }
            }


            /// <summary>
            /// 枚举
            /// </summary>
            [XmlArrayItem("enum")]
            [XmlArray("enums")]
            public List<EnumValue> Enums
            {
                get { return enums; }
                set { enums = value; }
            }

            /// <summary>
            /// 构造方法
            /// </summary>
            public SemanticProperty()
            {
                // Enums starts empty, so a property without enumerated choices still serializes an
                // empty enums element.
                enums = new List<EnumValue>();
            }
        }

        /// <summary>
        /// 语义服务的参数项
        /// </summary>
        public class SemanticArg
        {
            /// <summary>
            /// 名称
            /// </summary>
            private String name;
            /// <summary>
            /// 初始值
            /// </summary>
            private String value;


            /// <summary>
            /// 构造函数
            /// </summary>
            public SemanticArg() : base() { }

            /// <summary>
            /// 构造函数
            /// </summary>
            /// <param name="name">参数名称</param>
            public SemanticArg(String name)
            {
                // Leaves the initial value null, so no value element is written for this argument.
                this.name = name;
            }

            /// <summary>
            /// 构造函数
            /// </summary>
            /// <param name="name">参数名称</param>
            /// <param name="value">参数初始值</param>
            public SemanticArg(String name, String value)
            {
                this.name = name;
                this.value = value;
            }

            /// <summary>
            /// 参数名称
            /// </summary>
            [XmlElement("name")]
            public String Name
            {
                get { return name; }
                set { name = value; }
            }

            /// <summary>
            /// 参数的初始值
            /// </summary>
            [XmlElement("value")]
            public String Value
            {
                get { return value; }
                // As in SemanticProperty, this.value targets the field because the bare name is
                // the setter's argument.
                set { this.value = value; }
            }
        }

        /// <summary>
        /// 枚举值定义
        /// </summary>
        public class EnumValue
        {
            /// <summary>
            /// No check stops two entries in one enums list from sharing a key or a value.
            /// </summary>
            private string value;
            private string key;

            /// <summary>
            /// 值
            /// </summary>
            [XmlElement("value")]
            public String Value
            {
                get { return value; }
                set { this.value = value; }
            }


            /// <summary>
            /// 描述
            /// </summary>
            [XmlElement("key")]
            public String Key
            {
                get { return key; }
                set { key = value; }
            }


        }
    }
}
