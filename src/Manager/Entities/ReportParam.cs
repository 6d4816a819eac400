/*     
  任务描述：报表参数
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
    /// Report parameter entity tied to one ReportVersion; its name, Type, ParamType and description
    /// are kept as strings in the base entity under the P_ keys.
    /// </summary>
    [Serializable]
    [Generated]
    [Version("1.0.0.0")]
    [Business("VALRELIO.Report.Manager.ReportParam", MetadataRuntimeType.Generate)]
    public class ReportParam : BaseEntity
    {
        #region defines
        /// <summary>
        /// Keys for the base accessors; P_ReportVersion is the only one used with the entity
        /// accessors.
        /// </summary>
        public const string P_ID = "ID";
        public const string P_Name = "Name";
        public const string P_Type = "Type";
        public const string P_ParamType = "ParamType";
        public const string P_Description = "Description";
        public const string P_ReportVersion = "ReportVersion";

        public const string METADATA_NAME = "VALRELIO.Report.Manager.ReportParam";
        #endregion

        #region contructor
        public ReportParam(string typeName)
            : base(typeName)
        {
        }

        /// <summary>
        /// The default constructor binds to METADATA_NAME.
        /// </summary>
        public ReportParam()
            : base(METADATA_NAME)
        {
        }

        protected ReportParam(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion

        #region properties
        /// <summary>
        /// Builds a new LongKey per read from the type name and the current ID, so it reflects a
        /// later ID change only when read again.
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

        //参数名称
        public String Name
        {
            get
            {
                return this.GetString(P_Name);
            }
            set
            {
                this.SetString(P_Name, value);
            }
        }

        //类型
        public String Type
        {
            // Type is a free string here, unlike ReportInfo.Type, which is cast to ReportType, so
            // this class enforces no set of values.
            get
            {
                return this.GetString(P_Type);
            }
            set
            {
                this.SetString(P_Type, value);
            }
        }

        //编辑类型
        public String ParamType
        {
            // ParamType is also a plain string, separate from Type; this class keeps no rule
            // linking the two.
            get
            {
                return this.GetString(P_ParamType);
            }
            set
            {
                this.SetString(P_ParamType, value);
            }
        }

        //描述
        public String Description
        {
            get
            {
                return this.GetString(P_Description);
            }
            set
            {
                this.SetString(P_Description, value);
            }
        }

        //报表版本
        public ReportVersion ReportVersion
        {
            get
            {
                // GetEntity returns an object that is cast to ReportVersion, while the setter uses
                // the typed SetEntity, so it accepts only a ReportVersion.
                return (ReportVersion)this.GetEntity(P_ReportVersion);
            }
            set
            {
                this.SetEntity<ReportVersion>(P_ReportVersion, value);
            }
        }

        #endregion
    }
}
