/*
 * Defines a stored record of a SQL statement with its key, data-source name and argument strings,
 * built on BaseEntity's named-value storage. Each property reads and writes the base storage under
 * the matching P_ constant, and the parameterless constructor registers the record under
 * METADATA_NAME.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using VALRELIO.Runtime.Common;
using VALRELIO.Runtime.DataObject;
using VALRELIO.Runtime.DataObject.Entity;
using VALRELIO.Runtime.DataObject.Extensions;
using VALRELIO.Runtime.Core;
using VALRELIO.Runtime.Core.Loaders;

namespace VALRELIO.Report.Facade.Entities
{
	/// <summary>
	/// CSQL
	/// </summary>
	[BusinessAttribute(METADATA_NAME)]
	[VersionAttribute("1.0.0.0")]
	[Serializable]
	[GeneratedAttribute]
	public class ReportReleaseSql : BaseEntity
	{
		#region 
		/// <summary>
		/// These strings are the storage names passed to the Get and Set calls; changing one
		/// changes which stored value a property reads.
		/// </summary>
		public const string P_ID = "ID";
        public const string P_SqlKey = "SqlKey";
        public const string P_Sql = "Sql";
		public const string P_DsName = "DsName";
        public const string P_QueryArgs = "QueryArgs";
        public const string P_SqlArgs = "SqlArgs";

		public const string METADATA_NAME = "VALRELIO.Report.Facade.ReportReleaseSql";
		public ReportReleaseSql(string typeName) : base(typeName)
		{
        }
        public ReportReleaseSql() : base(METADATA_NAME)
		{
        }
        protected ReportReleaseSql(SerializationInfo info, StreamingContext context) : base(info, context)
		{
        }
        /// <summary>
        /// Builds a new LongKey on every read from the type name and the current ID; editing the
        /// returned key does not change ID.
        /// </summary>
        public LongKey EntityKey 
		{
            get 
			{
                LongKey entityKey = new LongKey(this.GetTypeName());
                entityKey.Value = this.ID;
                return entityKey;
            }
        }

		/// <summary>
		/// ID
		/// </summary>		
		public long ID
		{
			get { return this.GetLong(P_ID); }
			set { this.SetLong(P_ID,value); }
		}

		/// <summary>
		/// KEY
		/// </summary>		
		public long SqlKey
		{
			get { return this.GetLong(P_SqlKey); }
			set { this.SetLong(P_SqlKey,value); }
		}

		public string Sql
		{
			get { return this.GetString(P_Sql); }
			set { this.SetString(P_Sql,value); }
		}

		public string DsName
		{
			get { return this.GetString(P_DsName); }
			set { this.SetString(P_DsName,value); }
		}

		/// <summary>
		/// QueryArgs and SqlArgs are plain strings; any structure inside them is left to the code
		/// that fills and reads them.
		/// </summary>
		public string QueryArgs
		{
			get { return this.GetString(P_QueryArgs); }
			set { this.SetString(P_QueryArgs,value); }
		}

		public string SqlArgs
		{
			get { return this.GetString(P_SqlArgs); }
			set { this.SetString(P_SqlArgs,value); }
		}
		#endregion
    }
}
