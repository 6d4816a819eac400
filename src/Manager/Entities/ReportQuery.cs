/*
 * Defines a flat, serializable record whose thirty-one values are kept in the entity base's own
 * storage, not in C# fields. Every getter reads through EntityExtensions and every setter writes
 * through the IEntity interface, each addressed by its matching P_ string constant. The values are
 * scalars, strings or enum-like objects, with no nested entities. EntityKey is rebuilt on every
 * read from v_ID, not from ID, so the key follows whatever v_ID holds at that moment.
 */
using System;
using VALRELIO.Org.Entities;
using System.ComponentModel;
using VALRELIO.Runtime.DataObject.Entity;
using VALRELIO.Runtime.DataObject.Extensions;
namespace VALRELIO.Report.Manager.Entities
{
	/// <summary>
	/// The Business attribute, METADATA_NAME and the parameterless constructor each spell out the
	/// same type string on their own, so editing one of them leaves the other two unchanged.
	/// </summary>
	[Serializable()]
	[VALRELIO.Runtime.Core.Loaders.Generated()]
    [VALRELIO.Runtime.Core.Loaders.Version("1.0.0.0")]
	[VALRELIO.Runtime.Core.Loaders.Business("VALRELIO.Report.Manager.ReportQuery")]
	public class ReportQuery : VALRELIO.Runtime.DataObject.Entity.SimpleEntity
	{
		#region Properties Name

		/// <summary>
		/// Each P_ constant is the storage key its property passes to the get and set calls, so the
		/// string, not the C# property name, decides which stored value is reached. Editing a
		/// constant's string points its property at a different stored value, while renaming the
		/// property alone changes nothing stored.
		/// </summary>
		public const string P_ID = "ID";
		public const string P_Name = "Name";
		public const string P_Type = "Type";
		public const string P_IsSystem = "IsSystem";
		public const string P_tree_FullCode = "tree_FullCode";
		public const string P_tree_FullName = "tree_FullName";
		public const string P_v_ID = "v_ID";
		public const string P_v_Version = "v_Version";
		public const string P_v_FileName = "v_FileName";
		public const string P_v_Remark = "v_Remark";
		public const string P_v_Enable = "v_Enable";
		public const string P_createTime = "createTime";
		public const string P_editTime = "editTime";
		public const string P_p_PageCode = "p_PageCode";
		public const string P_p_MoudleFullCode = "p_MoudleFullCode";
		public const string P_p_pt_FullName = "p_pt_FullName";
		public const string P_p_MenuName = "p_MenuName";
		public const string P_p_MenuUrl = "p_MenuUrl";
		public const string P_p_PluginUrl = "p_PluginUrl";
		public const string P_p_PluginUrlType = "p_PluginUrlType";
		public const string P_Extend1 = "Extend1";
		public const string P_Extend2 = "Extend2";
		public const string P_Extend3 = "Extend3";
		public const string P_c_UserId = "c_UserId";
		public const string P_createUserName = "createUserName";
		public const string P_editUserName = "editUserName";
		public const string P_dept_DeptId = "dept_DeptId";
		public const string P_dept_Name = "dept_Name";
		public const string P_dept_FullDeptId = "dept_FullDeptId";
		public const string P_dept_IndexCode = "dept_IndexCode";
		public const string P_v_DataSourceMsg = "v_DataSourceMsg";
		#endregion

        public const string METADATA_NAME = "VALRELIO.Report.Manager.ReportQuery";
        
		//构造函数
		//----------------------------------------------------------------------------
		public ReportQuery(string typeName) : base(typeName) { }

		//----------------------------------------------------------------------------
		public ReportQuery() : base("VALRELIO.Report.Manager.ReportQuery") { }

		//=====================================================================================================
		protected ReportQuery(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
		//=====================================================================================================

		#region Entity Key

    public VALRELIO.Runtime.DataObject.Entity.LongKey EntityKey { get {VALRELIO.Runtime.DataObject.Entity.LongKey entitykey = new VALRELIO.Runtime.DataObject.Entity.LongKey(base.GetTypeName());entitykey.Value = this.v_ID;return entitykey;} }

		#endregion

		#region Entity Properties

					/// <summary>
					/// ID is stored independently and is not what EntityKey uses: setting ID leaves
					/// the key unchanged, while setting v_ID changes it.
					/// </summary>
					public long ID { 
			get { return ((long) EntityExtensions.GetLong(this,P_ID)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetLong(P_ID, value); }
		}	
					public string Name { 
			get { return ((string) EntityExtensions.GetString(this,P_Name)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetString(P_Name, value); }
		}	
					/// <summary>
					/// Type is read with the untyped Get and then cast to ReportType. The object
					/// stored under P_Type must therefore be a ReportType instance, such as
					/// ReportType.Single, or null; any other object makes the cast throw
					/// InvalidCastException.
					/// </summary>
					public ReportType Type { 
			get { return ((ReportType) EntityExtensions.Get(this,P_Type)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).Set(P_Type, value); }
		}	
					public bool IsSystem { 
			get { return ((bool) EntityExtensions.GetBoolean(this,P_IsSystem)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetBoolean(P_IsSystem, value); }
		}	
					public string tree_FullCode { 
			get { return ((string) EntityExtensions.GetString(this,P_tree_FullCode)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetString(P_tree_FullCode, value); }
		}	
					public string tree_FullName { 
			get { return ((string) EntityExtensions.GetString(this,P_tree_FullName)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetString(P_tree_FullName, value); }
		}	
					/// <summary>
					/// v_ID feeds EntityKey. Each read of EntityKey creates a new LongKey tagged
					/// with the base's type name and copies this value into it, so v_ID = 42 yields
					/// a key whose Value is 42. Because a long is copied, a key read earlier keeps
					/// its old value after v_ID changes.
					/// </summary>
					public long v_ID { 
			get { return ((long) EntityExtensions.GetLong(this,P_v_ID)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetLong(P_v_ID, value); }
		}	
					public string v_Version { 
			get { return ((string) EntityExtensions.GetString(this,P_v_Version)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetString(P_v_Version, value); }
		}	
					public string v_FileName { 
			get { return ((string) EntityExtensions.GetString(this,P_v_FileName)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetString(P_v_FileName, value); }
		}	
					public string v_Remark { 
			get { return ((string) EntityExtensions.GetString(this,P_v_Remark)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetString(P_v_Remark, value); }
		}	
					public bool v_Enable { 
			get { return ((bool) EntityExtensions.GetBoolean(this,P_v_Enable)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetBoolean(P_v_Enable, value); }
		}	
					/// <summary>
					/// createTime and editTime are plain stored values. Nothing in this class sets
					/// or updates them, so whoever fills the record must supply both.
					/// </summary>
					public DateTime createTime { 
			get { return ((DateTime) EntityExtensions.GetDateTime(this,P_createTime)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetDateTime(P_createTime, value); }
		}	
					public DateTime editTime { 
			get { return ((DateTime) EntityExtensions.GetDateTime(this,P_editTime)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetDateTime(P_editTime, value); }
		}	
					public string p_PageCode { 
			get { return ((string) EntityExtensions.GetString(this,P_p_PageCode)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetString(P_p_PageCode, value); }
		}	
					public string p_MoudleFullCode { 
			get { return ((string) EntityExtensions.GetString(this,P_p_MoudleFullCode)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetString(P_p_MoudleFullCode, value); }
		}	
					public string p_pt_FullName { 
			get { return ((string) EntityExtensions.GetString(this,P_p_pt_FullName)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetString(P_p_pt_FullName, value); }
		}	
					public string p_MenuName { 
			get { return ((string) EntityExtensions.GetString(this,P_p_MenuName)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetString(P_p_MenuName, value); }
		}	
					public string p_MenuUrl { 
			get { return ((string) EntityExtensions.GetString(this,P_p_MenuUrl)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetString(P_p_MenuUrl, value); }
		}	
					public string p_PluginUrl { 
			get { return ((string) EntityExtensions.GetString(this,P_p_PluginUrl)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetString(P_p_PluginUrl, value); }
		}	
					/// <summary>
					/// Like Type, p_PluginUrlType goes through the untyped Get followed by a cast.
					/// The stored value must be a PluginUrlType for the read to succeed.
					/// </summary>
					public PluginUrlType p_PluginUrlType { 
			get { return ((PluginUrlType) EntityExtensions.Get(this,P_p_PluginUrlType)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).Set(P_p_PluginUrlType, value); }
		}	
					/// <summary>
					/// Extend1 to Extend3 are unconstrained stored strings, and the class places no
					/// rule on their content or length.
					/// </summary>
					public string Extend1 { 
			get { return ((string) EntityExtensions.GetString(this,P_Extend1)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetString(P_Extend1, value); }
		}	
					public string Extend2 { 
			get { return ((string) EntityExtensions.GetString(this,P_Extend2)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetString(P_Extend2, value); }
		}	
					public string Extend3 { 
			get { return ((string) EntityExtensions.GetString(this,P_Extend3)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetString(P_Extend3, value); }
		}	
					/// <summary>
					/// c_UserId, createUserName and editUserName are separate stored values.
					/// Setting one does not update the others, so a caller must keep them
					/// consistent itself.
					/// </summary>
					public long c_UserId { 
			get { return ((long) EntityExtensions.GetLong(this,P_c_UserId)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetLong(P_c_UserId, value); }
		}	
					public string createUserName { 
			get { return ((string) EntityExtensions.GetString(this,P_createUserName)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetString(P_createUserName, value); }
		}	
					public string editUserName { 
			get { return ((string) EntityExtensions.GetString(this,P_editUserName)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetString(P_editUserName, value); }
		}	
					/// <summary>
					/// dept_DeptId is a long while dept_FullDeptId and dept_IndexCode are strings.
					/// The class never derives one from another, so each has to be set on its own.
					/// </summary>
					public long dept_DeptId { 
			get { return ((long) EntityExtensions.GetLong(this,P_dept_DeptId)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetLong(P_dept_DeptId, value); }
		}	
					public string dept_Name { 
			get { return ((string) EntityExtensions.GetString(this,P_dept_Name)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetString(P_dept_Name, value); }
		}	
					public string dept_FullDeptId { 
			get { return ((string) EntityExtensions.GetString(this,P_dept_FullDeptId)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetString(P_dept_FullDeptId, value); }
		}	
					public string dept_IndexCode { 
			get { return ((string) EntityExtensions.GetString(this,P_dept_IndexCode)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetString(P_dept_IndexCode, value); }
		}	
					/// <summary>
					/// v_DataSourceMsg is the last stored string and, like every other property,
					/// has no default beyond what the base storage returns for an unset key.
					/// </summary>
					public string v_DataSourceMsg { 
			get { return ((string) EntityExtensions.GetString(this,P_v_DataSourceMsg)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetString(P_v_DataSourceMsg, value); }
		}	
		#endregion
	}
}
