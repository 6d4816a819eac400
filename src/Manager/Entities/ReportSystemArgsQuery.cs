/*
 * Defines a serializable flat record that repeats the name/value entity's columns in the entity
 * base's storage, with plain strings c_Name and e_Name where the other record holds User objects.
 * Each property reads and writes through its P_ constant, and EntityKey builds a new LongKey from
 * ID whenever it is read. It derives from SimpleEntity, like the report query record, while the
 * name/value record derives from BaseEntity.
 */
using System;
using VALRELIO.Org.Entities;
using System.ComponentModel;
using VALRELIO.Runtime.DataObject.Entity;
using VALRELIO.Runtime.DataObject.Extensions;
namespace VALRELIO.Report.Manager.Entities
{
	[Serializable()]
	[VALRELIO.Runtime.Core.Loaders.Generated()]
    [VALRELIO.Runtime.Core.Loaders.Version("1.0.0.0")]
	[VALRELIO.Runtime.Core.Loaders.Business("VALRELIO.Report.Manager.ReportSystemArgsQuery")]
	public class ReportSystemArgsQuery : VALRELIO.Runtime.DataObject.Entity.SimpleEntity
	{
		#region Properties Name

		/// <summary>
		/// These keys share their strings with the name/value record's constants, except that
		/// c_Name and e_Name replace CreateUser and EditUser.
		/// </summary>
		public const string P_ID = "ID";
		public const string P_Name = "Name";
		public const string P_Value = "Value";
		public const string P_CreateTime = "CreateTime";
		public const string P_EditTime = "EditTime";
		public const string P_Remark = "Remark";
		public const string P_c_Name = "c_Name";
		public const string P_e_Name = "e_Name";
		#endregion

        public const string METADATA_NAME = "VALRELIO.Report.Manager.ReportSystemArgsQuery";
        
		//构造函数
		//----------------------------------------------------------------------------
		public ReportSystemArgsQuery(string typeName) : base(typeName) { }

		//----------------------------------------------------------------------------
		public ReportSystemArgsQuery() : base("VALRELIO.Report.Manager.ReportSystemArgsQuery") { }

		//=====================================================================================================
		protected ReportSystemArgsQuery(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
		//=====================================================================================================

		#region Entity Key

		public VALRELIO.Runtime.DataObject.Entity.LongKey EntityKey { get {
				// A fresh key is built on each read and tagged with the base's type name, so two
				// reads never return the same object.
				VALRELIO.Runtime.DataObject.Entity.LongKey entitykey = new VALRELIO.Runtime.DataObject.Entity.LongKey(base.GetTypeName());
				// The key's value is copied from ID at this moment, so a later change to ID does
				// not reach a key already handed out.
				entitykey.Value = this.ID;
				return entitykey;
			} }

		#endregion

		#region Entity Properties

					public long ID { 
			get { return ((long) EntityExtensions.GetLong(this,P_ID)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetLong(P_ID, value); }
		}	
					public string Name { 
			get { return ((string) EntityExtensions.GetString(this,P_Name)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetString(P_Name, value); }
		}	
					public string Value { 
			get { return ((string) EntityExtensions.GetString(this,P_Value)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetString(P_Value, value); }
		}	
					public DateTime CreateTime { 
			get { return ((DateTime) EntityExtensions.GetDateTime(this,P_CreateTime)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetDateTime(P_CreateTime, value); }
		}	
					public DateTime EditTime { 
			get { return ((DateTime) EntityExtensions.GetDateTime(this,P_EditTime)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetDateTime(P_EditTime, value); }
		}	
					public string Remark { 
			get { return ((string) EntityExtensions.GetString(this,P_Remark)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetString(P_Remark, value); }
		}	
					/// <summary>
					/// c_Name and e_Name are stored strings only. Nothing here resolves them to
					/// User objects or keeps them in step with the other record's CreateUser and
					/// EditUser.
					/// </summary>
					public string c_Name { 
			get { return ((string) EntityExtensions.GetString(this,P_c_Name)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetString(P_c_Name, value); }
		}	
					public string e_Name { 
			get { return ((string) EntityExtensions.GetString(this,P_e_Name)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetString(P_e_Name, value); }
		}	
		#endregion
	}
}
