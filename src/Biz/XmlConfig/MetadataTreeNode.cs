/*
 * One node of the metadata tree as written to XML, with text, full name, type and a nested "nodes"
 * list of children. The child list is created in the constructor and has no setter, so Childrens
 * is never null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace VALRELIO.Report.Biz.XmlConfig
{
    /// <summary>
    /// 包括ID，文本，图像等。
    /// </summary>
    public class MetadataTreeNode
    {
        public const string QUERY = "query";
        public const string SQL = "sql";
        public const string STATEMENT = "statement";
        public const string ENTITY = "entity";
        public const string CHILDENTITY = "childEntity";
        public MetadataTreeNode()
        {
            this.childrens = new List<MetadataTreeNode>();
        }

        [XmlElement("text")]
        public string Text { get; set; }
        [XmlElement("fullName")]
        public string FullName { get; set; }

        List<MetadataTreeNode> childrens;
        [XmlArray("nodes")]
        [XmlArrayItem("node")]
        public List<MetadataTreeNode> Childrens { get { return childrens; } }

        [XmlElement("type")]
        public string Type { get; set; }

        /// <summary>
        /// ID, PID and IsLeaf are skipped by the XML serializer, so a deserialized node has ID 0,
        /// PID 0 and IsLeaf false.
        /// </summary>
        [XmlIgnore]
        public long ID { get; set; }

        [XmlIgnore]
        public long PID
        {
            get;
            set;
        }

        [XmlIgnore]
        public bool IsLeaf { get; set; }

    }
}
