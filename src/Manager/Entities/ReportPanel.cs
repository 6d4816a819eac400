/*     
  任务描述：报表菜单容器
*/
using System;
using System.Runtime.Serialization;
using VALRELIO.Runtime.Core.Metadata;
using VALRELIO.Runtime.Core.Loaders;
using VALRELIO.Runtime.DataObject.Entity;
using VALRELIO.Runtime.DataObject.Extensions;
using VALRELIO.Report.Manager.Entities;

namespace VALRELIO.Report.Manager.Entities
{
    /// <summary>
    /// Menu panel entity with seven keyed values, all strings except the Int64 ID and
    /// PluginUrlType, each read and written through the base entity by its P_ key.
    /// </summary>
    [Serializable]
    [Business("VALRELIO.Report.Manager.ReportPanel", MetadataRuntimeType.Generate)]
    [Generated]
    [Version("1.0.0.0")]
    public class ReportPanel : BaseEntity
    {
        #region defines
        public const string P_ID = "ID";
        /// <summary>
        /// The key text must stay exactly as written, since it is the name the base uses for this
        /// stored value; any change to it points the property at a different key.
        /// </summary>
        public const string P_MoudleFullCode = "MoudleFullCode";
        public const string P_MenuName = "MenuName";
        public const string P_PageCode = "PageCode";
        public const string P_PluginUrl = "PluginUrl";
        public const string P_PluginUrlType = "PluginUrlType";
        public const string P_MenuUrl = "MenuUrl";

        /// <summary>
        /// Default type name, equal to the Business attribute's name.
        /// </summary>
        public const string METADATA_NAME = "VALRELIO.Report.Manager.ReportPanel";
        #endregion

        #region contructor
        public ReportPanel(string typeName)
            : base(typeName)
        {
        }

        public ReportPanel()
            : base(METADATA_NAME)
        {
        }

        protected ReportPanel(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion

        #region properties
        /// <summary>
        /// Builds a fresh LongKey per read from the type name and the current ID; for a panel whose
        /// ID is still unset, the key carries whatever GetLong returns.
        /// </summary>
        public LongKey EntityKey
        {
            get
            {
                return new LongKey(GetTypeName())
                {
                    Value = this.ID                        
                };
            }
        }


        //代码索引
        public Int64 ID
        {
            get
            {
                return this.GetLong(P_ID);
            }
            set
            {
                this.SetLong(P_ID, value);
            }
        }

        //模块编码
        public String MoudleFullCode
        {
            get
            {
                return this.GetString(P_MoudleFullCode);
            }
            set
            {
                this.SetString(P_MoudleFullCode, value);
            }
        }

        //菜单名称
        public String MenuName
        {
            get
            {
                return this.GetString(P_MenuName);
            }
            set
            {
                this.SetString(P_MenuName, value);
            }
        }

        //报表ID
        public String PageCode
        {
            // Held as a plain string rather than an entity reference, so this class checks it
            // against nothing.
            get
            {
                return this.GetString(P_PageCode);
            }
            set
            {
                this.SetString(P_PageCode, value);
            }
        }

        //Url插件表达式
        public String PluginUrl
        {
            get
            {
                return this.GetString(P_PluginUrl);
            }
            set
            {
                this.SetString(P_PluginUrl, value);
            }
        }

        //Url插件类型
        public PluginUrlType PluginUrlType
        {
            get
            {
                // Explicit cast from the object Get returns; a stored value of another type throws
                // InvalidCastException on read.
                return (PluginUrlType)this.Get(P_PluginUrlType);
            }
            set
            {
                this.Set(P_PluginUrlType, value);
            }
        }

        //菜单Url
        public String MenuUrl
        {
            // MenuUrl and PluginUrl are separate strings, and no code in this class derives one
            // from the other.
            get
            {
                return this.GetString(P_MenuUrl);
            }
            set
            {
                this.SetString(P_MenuUrl, value);
            }
        }

        #endregion
    }
}
