/*     
  任务描述：报表定义（报表、仪表盘等）
*/
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using VALRELIO.Runtime.Core.Metadata;
using VALRELIO.Runtime.Core.Loaders;
using VALRELIO.Runtime.DataObject.Entity;
using VALRELIO.Runtime.DataObject.Extensions;
using VALRELIO.Report.Manager.Entities;
using VALRELIO.Org.Entities;

namespace VALRELIO.Report.Manager.Entities
{
    /// <summary>
    /// Report definition entity that routes each property through a P_ key to the base entity's
    /// typed accessors, like the other entities here, and is the only one of them that exposes a
    /// collection, the ReportVersions list.
    /// </summary>
    [Serializable]
    [Generated]
    [Version("1.0.0.0")]
    [Business("VALRELIO.Report.Manager.ReportInfo", MetadataRuntimeType.Generate)]
    public class ReportInfo : BaseEntity
    {
        #region defines
        /// <summary>
        /// Key strings passed to the base accessors; P_ReportVersions is the only one used with
        /// GetList, and P_CreateUser, P_Dept and P_ReportVersion-style keys go through the entity
        /// accessors.
        /// </summary>
        public const string P_ID = "ID";
        public const string P_Name = "Name";
        public const string P_Type = "Type";
        public const string P_Extend1 = "Extend1";
        public const string P_Extend2 = "Extend2";
        public const string P_Extend3 = "Extend3";
        public const string P_ReportVersions = "ReportVersions";
        public const string P_ModuleTreeFullCode = "ModuleTreeFullCode";
        public const string P_CreateUser = "CreateUser";
        public const string P_CreateTime = "CreateTime";
        public const string P_IsSystem = "IsSystem";
        public const string P_Dept = "Dept";

        /// <summary>
        /// Default type name for the parameterless constructor, equal to the Business attribute's
        /// name.
        /// </summary>
        public const string METADATA_NAME = "VALRELIO.Report.Manager.ReportInfo";
        #endregion

        #region contructor
        public ReportInfo(string typeName)
            : base(typeName)
        {
        }

        public ReportInfo()
            : base(METADATA_NAME)
        {
        }

        /// <summary>
        /// Deserialization constructor; it forwards everything to the base.
        /// </summary>
        protected ReportInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion

        #region properties
        /// <summary>
        /// A new key per read, built from the base's type name and the ID at that moment; it is not
        /// cached, so two reads give two separate LongKey objects.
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

        //名称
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
        public ReportType Type
        {
            get
            {
                // Cast from the object Get returns; a stored value of another type throws
                // InvalidCastException at this read.
                return (ReportType)this.Get(P_Type);
            }
            set
            {
                this.Set(P_Type, value);
            }
        }

        //拓展1
        public String Extend1
        {
            get
            {
                return this.GetString(P_Extend1);
            }
            set
            {
                this.SetString(P_Extend1, value);
            }
        }

        //拓展2
        public String Extend2
        {
            get
            {
                return this.GetString(P_Extend2);
            }
            set
            {
                this.SetString(P_Extend2, value);
            }
        }

        //拓展3
        public String Extend3
        {
            get
            {
                return this.GetString(P_Extend3);
            }
            set
            {
                this.SetString(P_Extend3, value);
            }
        }

        //报表版本
        public IList<ReportVersion> ReportVersions
        {
            // With no setter, the list cannot be replaced through this class, so callers can only
            // work with the IList that GetList returns.
            get
            {
                return this.GetList<ReportVersion>(P_ReportVersions);
            }
        }

        /// <summary>
        /// Stored as a plain string, unlike CreateUser and Dept, which go through the entity
        /// accessors.
        /// </summary>
        public String ModuleTreeFullCode
        {
            get
            {
                return this.GetString(P_ModuleTreeFullCode);
            }
            set
            {
                this.SetString(P_ModuleTreeFullCode, value);
            }
        }

        //创建者
        public User CreateUser
        {
            get
            {
                // CreateUser and Dept come back from GetEntity as objects and are cast to the Org
                // entity types, while the typed SetEntity setter accepts only the declared type.
                return (User)this.GetEntity(P_CreateUser);
            }
            set
            {
                this.SetEntity<User>(P_CreateUser, value);
            }
        }

        //创建时间
        public DateTime CreateTime
        {
            get
            {
                // CreateTime is a DateTime value, so it is never null here; what an unset value
                // reads as is decided by GetDateTime.
                return this.GetDateTime(P_CreateTime);
            }
            set
            {
                this.SetDateTime(P_CreateTime, value);
            }
        }

        //OR：此条记录由启动脚本创建，而不是用户自己创建
        public Boolean IsSystem
        {
            get
            {
                // A plain Boolean that nothing in this class sets, so marking a record as created
                // by a startup script is up to the code that creates it.
                return this.GetBoolean(P_IsSystem);
            }
            set
            {
                this.SetBoolean(P_IsSystem, value);
            }
        }

        //创建者部门
        public Dept Dept
        {
            get
            {
                return (Dept)this.GetEntity(P_Dept);
            }
            set
            {
                this.SetEntity<Dept>(P_Dept, value);
            }
        }

        #endregion
    }
}
