/*     
  任务描述：报表架构中的数据集（三层级数据集）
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
    /// Dataset entity with no fields of its own: each property passes one of the P_ key strings to
    /// a typed getter or setter on BaseEntity, and the Business attribute registers the same name
    /// that METADATA_NAME holds.
    /// </summary>
    [Serializable]
    [Business("VALRELIO.Report.Manager.ReportDs", MetadataRuntimeType.Generate)]
    [Version("1.0.0.0")]
    [Generated]
    public class ReportDs : BaseEntity
    {
        #region defines
        /// <summary>
        /// Every accessor below reads and writes through one of these key strings, so changing a
        /// string changes which stored value a property touches while the property name stays the
        /// same.
        /// </summary>
        public const string P_ID = "ID";
        public const string P_DsId = "DsId";
        public const string P_DsPId = "DsPId";
        public const string P_DsType = "DsType";
        public const string P_FullName = "FullName";
        public const string P_PFullName = "PFullName";
        public const string P_DsName = "DsName";
        public const string P_ReportVersion = "ReportVersion";
        public const string P_Prop = "Prop";

        /// <summary>
        /// The parameterless constructor hands this type name to the base; it equals the name in
        /// the Business attribute on the class.
        /// </summary>
        public const string METADATA_NAME = "VALRELIO.Report.Manager.ReportDs";
        #endregion

        #region contructor
        /// <summary>
        /// Lets a caller bind the entity to a type name other than METADATA_NAME.
        /// </summary>
        public ReportDs(string typeName)
            : base(typeName)
        {
        }

        public ReportDs()
            : base(METADATA_NAME)
        {
        }

        /// <summary>
        /// Deserialization constructor in the ISerializable pattern; it only forwards to the base,
        /// so the restored state is whatever the base rebuilds.
        /// </summary>
        protected ReportDs(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion

        #region properties
        /// <summary>
        /// Builds a fresh LongKey on every read from the base's type name and the current ID, so a
        /// key taken before ID is set keeps the old value; with ID 42 the key's Value is 42.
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

        //数据集ID
        public String DsId
        {
            get
            {
                return this.GetString(P_DsId);
            }
            set
            {
                this.SetString(P_DsId, value);
            }
        }

        //父数据集ID
        public String DsPId
        {
            get
            {
                return this.GetString(P_DsPId);
            }
            set
            {
                this.SetString(P_DsPId, value);
            }
        }

        //数据集类型
        public DsType DsType
        {
            get
            {
                // Get returns an object, and this explicit cast throws InvalidCastException when
                // the stored value is of another type.
                return (DsType)this.Get(P_DsType);
            }
            set
            {
                this.Set(P_DsType, value);
            }
        }

        //唯一名称
        public String FullName
        {
            get
            {
                return this.GetString(P_FullName);
            }
            set
            {
                this.SetString(P_FullName, value);
            }
        }

        //父唯一名称
        public String PFullName
        {
            get
            {
                return this.GetString(P_PFullName);
            }
            set
            {
                this.SetString(P_PFullName, value);
            }
        }

        //名称
        public String DsName
        {
            get
            {
                return this.GetString(P_DsName);
            }
            set
            {
                this.SetString(P_DsName, value);
            }
        }

        //报表版本
        public ReportVersion ReportVersion
        {
            get
            {
                // Links the dataset to a ReportVersion entity, the same type ReportParam points to
                // and ReportInfo holds in its ReportVersions list.
                return (ReportVersion)this.GetEntity(P_ReportVersion);
            }
            set
            {
                this.SetEntity<ReportVersion>(P_ReportVersion, value);
            }
        }

        //属性集合
        public String Prop
        {
            get
            {
                return this.GetString(P_Prop);
            }
            set
            {
                this.SetString(P_Prop, value);
            }
        }

        #endregion
    }
}
