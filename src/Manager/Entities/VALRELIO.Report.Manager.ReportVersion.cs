/*
 * A report version business entity whose values live in the base entity's keyed storage rather
 * than in fields of its own. Each public property reads and writes through one P_ string key and a
 * typed base accessor such as GetString, SetLong or GetEntity. Related objects are held in one of
 * two ways: single entities (edit user, panel, owning report info) go through GetEntity/SetEntity,
 * and child lists (parameters, data sources) go through GetList. The key exposed as EntityKey is
 * rebuilt from the type name and the current ID each time it is read.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using VALRELIO.Runtime.Core;
using VALRELIO.Runtime.DataObject.Entity;
using VALRELIO.Runtime.DataObject.Serialization;
using VALRELIO.Runtime.Core.Loaders;
using VALRELIO.Runtime.DataObject;
using VALRELIO.Runtime.DataService.Persistence;
using System.Collections.Generic;
using VALRELIO.Runtime.DataObject.Extensions;
using VALRELIO.Report.Manager.Entities;



	namespace VALRELIO.Report.Manager.Entities {
		
[Serializable]
			[Version("1.0.0.0")]
			[Business("VALRELIO.Report.Manager.ReportVersion", MetadataRuntimeType.BusinessEntityType)]
			[Generated]
			public class ReportVersion : BaseEntity {
				
	/// <summary>
	/// Storage keys for the properties below; each string must match the name the base accessors
	/// and metadata use, so renaming one breaks that property's read and write.
	/// </summary>
	public const String P_ID = "ID";
	public const String P_TempId = "TempId";
	public const String P_FileName = "FileName";
	public const String P_Version = "Version";
	public const String P_Content = "Content";
	public const String P_Remark = "Remark";
	public const String P_Enable = "Enable";
	public const String P_ReportParams = "ReportParams";
	public const String P_EditUser = "EditUser";
	public const String P_DataSourceMsg = "DataSourceMsg";
	public const String P_EditTime = "EditTime";
	public const String P_ReportPanel = "ReportPanel";
	public const String P_ReportDses = "ReportDses";
	public const String P_ReportInfo = "ReportInfo";
			

		public const string METADATA_NAME = "VALRELIO.Report.Manager.ReportVersion";
		
		public ReportVersion(string typeName)
			: base(typeName) {
		}

		/// <summary>
		/// Uses the same literal as METADATA_NAME, so the entity registers under this type name
		/// when no name is given.
		/// </summary>
		public ReportVersion()
			: base("VALRELIO.Report.Manager.ReportVersion") {
		}

		/// <summary>
		/// Deserialization constructor; the base class restores the stored property values from
		/// info.
		/// </summary>
		protected ReportVersion(SerializationInfo info, StreamingContext context)
			: base(info, context) {
		}
				
		/// <summary>
		/// Hides the base EntityKey and builds a new LongKey on every read, so a key read earlier
		/// keeps the old value if ID changes afterwards.
		/// </summary>
		public new VALRELIO.Runtime.DataObject.Entity.LongKey EntityKey 
		{ 
			get
			{
				LongKey key = new LongKey(GetTypeName());

                key.Value = this.ID;

			    return key;
			}
		}

	public long ID {
	    get {
	        return this.GetLong(P_ID);
	    }
	    set {
	        this.SetLong(P_ID, value);
	    }
	}

	public long TempId {
	    get {
	        return this.GetLong(P_TempId);
	    }
	    set {
	        this.SetLong(P_TempId, value);
	    }
	}

	public String FileName {
	    get {
	        return this.GetString(P_FileName);
	    }
	    set {
	        this.SetString(P_FileName, value);
	    }
	}

	public String Version {
	    get {
	        return this.GetString(P_Version);
	    }
	    set {
	        this.SetString(P_Version, value);
	    }
	}

	/// <summary>
	/// Report file bytes, stored whole through the binary accessor.
	/// </summary>
	public byte[] Content {
	    get {
	        return this.GetBinary(P_Content);
	    }
	    set {
	        this.SetBinary(P_Content, value);
	    }
	}

	public String Remark {
	    get {
	        return this.GetString(P_Remark);
	    }
	    set {
	        this.SetString(P_Remark, value);
	    }
	}

	public bool Enable {
	    get {
	        return this.GetBoolean(P_Enable);
	    }
	    set {
	        this.SetBoolean(P_Enable, value);
	    }
	}

	/// <summary>
	/// There is no setter: callers add items to the list this returns, as the controller does when
	/// filling data sources and parameters.
	/// </summary>
	public IList<ReportParam> ReportParams {
	    get {
	        return this.GetList<ReportParam>(P_ReportParams);
	    }
	}

	/// <summary>
	/// The stored entity is cast to User, so a value of another type under this key fails with an
	/// invalid cast on read.
	/// </summary>
	public VALRELIO.Org.Entities.User EditUser {
	    get {
	        return (VALRELIO.Org.Entities.User)this.GetEntity(P_EditUser);
	    }
	    set {
	        this.SetEntity<VALRELIO.Org.Entities.User>(P_EditUser, value);
	    }
	}

	public String DataSourceMsg {
	    get {
	        return this.GetString(P_DataSourceMsg);
	    }
	    set {
	        this.SetString(P_DataSourceMsg, value);
	    }
	}

	public DateTime EditTime {
	    get {
	        return this.GetDateTime(P_EditTime);
	    }
	    set {
	        this.SetDateTime(P_EditTime, value);
	    }
	}

	public ReportPanel ReportPanel {
	    get {
	        return (ReportPanel)this.GetEntity(P_ReportPanel);
	    }
	    set {
	        this.SetEntity<ReportPanel>(P_ReportPanel, value);
	    }
	}

	/// <summary>
	/// Same pattern as ReportParams: read-only list reference, and callers fill it in place.
	/// </summary>
	public IList<ReportDs> ReportDses {
	    get {
	        return this.GetList<ReportDs>(P_ReportDses);
	    }
	}

	public ReportInfo ReportInfo {
	    get {
	        return (ReportInfo)this.GetEntity(P_ReportInfo);
	    }
	    set {
	        this.SetEntity<ReportInfo>(P_ReportInfo, value);
	    }
	}


			}
		
	}
