/*
 * Root of the metadata tree as XML: a "metadaTree" element wraps a "nodes" list of "node" items.
 * The list is created in the constructor and cannot be replaced, so Roots is never null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace VALRELIO.Report.Biz.XmlConfig
{
    /// <summary>
    ///元数据树的xml序列化类。
    ///</summary>
    [Serializable]
    [XmlRootAttribute("metadaTree")]
    public class MetadataTree
    {
        public MetadataTree()
        {
            this.roots = new List<MetadataTreeNode>();
        }

        List<MetadataTreeNode> roots;
        [XmlArrayItem("node")]
        [XmlArray("nodes")]
        public List<MetadataTreeNode> Roots
        {
            get { return roots; }
        }
    }
}
