/*
 * Defines a serializable name/value record kept in the entity base's storage, with an ID, audit
 * times, a remark and two references to User entities. Getters read and setters write through the
 * P_ string constants. EntityKey builds a fresh LongKey from ID on each read. Unlike the flat
 * query record beside it, CreateUser and EditUser hold whole User objects through GetEntity and
 * SetEntity<User>.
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
	[VALRELIO.Runtime.Core.Loaders.Business("VALRELIO.Report.Manager.ReportSystemArgs")]
	public class ReportSystemArgs : VALRELIO.Runtime.DataObject.Entity.BaseEntity
	{
		#region Properties Name

		public const string P_ID = "ID";
		public const string P_Name = "Name";
		public const string P_Value = "Value";
		public const string P_CreateUser = "CreateUser";
		public const string P_CreateTime = "CreateTime";
		public const string P_EditUser = "EditUser";
		public const string P_EditTime = "EditTime";
		public const string P_Remark = "Remark";
		#endregion

        public const string METADATA_NAME = "VALRELIO.Report.Manager.ReportSystemArgs";
        
		//构造函数
		//----------------------------------------------------------------------------
		public ReportSystemArgs(string typeName) : base(typeName) { }

		//----------------------------------------------------------------------------
		public ReportSystemArgs() : base("VALRELIO.Report.Manager.ReportSystemArgs") { }

		//=====================================================================================================
		protected ReportSystemArgs(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
		//=====================================================================================================

		#region Entity Key

				public VALRELIO.Runtime.DataObject.Entity.LongKey EntityKey { get {
			// A new LongKey is made on every read, tagged with whatever type name the base reports
			// for this instance.
			VALRELIO.Runtime.DataObject.Entity.LongKey entitykey = new VALRELIO.Runtime.DataObject.Entity.LongKey(base.GetTypeName());
			// ID is a long, so the key receives a copy: changing ID afterwards does not alter a
			// key object already returned.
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
					/// <summary>
					/// CreateUser is read with GetEntity and cast to User. A stored object of any
					/// other type makes the cast throw InvalidCastException.
					/// </summary>
					public User CreateUser { 
			get { return ((User) EntityExtensions.GetEntity(this,P_CreateUser)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetEntity<User>(P_CreateUser, value); }
		}	
					public DateTime CreateTime { 
			get { return ((DateTime) EntityExtensions.GetDateTime(this,P_CreateTime)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetDateTime(P_CreateTime, value); }
		}	
					/// <summary>
					/// EditUser follows the same rule as CreateUser. Its setter is generic over
					/// User, so only a User can be written here.
					/// </summary>
					public User EditUser { 
			get { return ((User) EntityExtensions.GetEntity(this,P_EditUser)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetEntity<User>(P_EditUser, value); }
		}	
					public DateTime EditTime { 
			get { return ((DateTime) EntityExtensions.GetDateTime(this,P_EditTime)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetDateTime(P_EditTime, value); }
		}	
					public string Remark { 
			get { return ((string) EntityExtensions.GetString(this,P_Remark)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetString(P_Remark, value); }
		}	
		#endregion
	}
}
