/*
 * Defines a serializable record that holds a long ID and one binary blob. Both values are kept in
 * the entity base's storage under their P_ constants, and EntityKey is rebuilt from ID on every
 * read.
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
	[VALRELIO.Runtime.Core.Loaders.Business("VALRELIO.Report.Manager.ReportTemp")]
	public class ReportTemp : VALRELIO.Runtime.DataObject.Entity.BaseEntity
	{
		#region Properties Name

		public const string P_ID = "ID";
		public const string P_TempContent = "TempContent";
		#endregion

        public const string METADATA_NAME = "VALRELIO.Report.Manager.ReportTemp";
        
		//构造函数
		//----------------------------------------------------------------------------
		public ReportTemp(string typeName) : base(typeName) { }

		//----------------------------------------------------------------------------
		public ReportTemp() : base("VALRELIO.Report.Manager.ReportTemp") { }

		//=====================================================================================================
		protected ReportTemp(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
		//=====================================================================================================

		#region Entity Key

				public VALRELIO.Runtime.DataObject.Entity.LongKey EntityKey { get {
			// A new LongKey is created on each read, tagged with the base's type name.
			VALRELIO.Runtime.DataObject.Entity.LongKey entitykey = new VALRELIO.Runtime.DataObject.Entity.LongKey(base.GetTypeName());
			// The key takes a copy of ID, so a key obtained earlier keeps its value if ID is
			// changed later.
			entitykey.Value = this.ID;
			return entitykey;
		} }

		#endregion

		#region Entity Properties

					public long ID { 
			get { return ((long) EntityExtensions.GetLong(this,P_ID)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetLong(P_ID, value); }
		}	
					/// <summary>
					/// TempContent moves as a byte array through GetBinary and SetBinary. The
					/// getter's cast means any stored value other than a byte[] or null throws
					/// InvalidCastException.
					/// </summary>
					public byte[] TempContent { 
			get { return ((byte[]) EntityExtensions.GetBinary(this,P_TempContent)); } 
			set { ((VALRELIO.Runtime.DataObject.Entity.IEntity)(this)).SetBinary(P_TempContent, value); }
		}	
		#endregion
	}
}
