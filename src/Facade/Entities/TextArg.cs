/*
 * Holds one key/value pair of strings as a SimpleEntity, registered under METADATA_NAME with the
 * DataObject runtime type. Both properties go through the base class storage under P_Key and
 * P_Value.
 */
using System;
using System.ComponentModel;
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
	/// 参数item
	/// </summary>
	[BusinessAttribute(METADATA_NAME, MetadataRuntimeType.DataObject)]
	[VersionAttribute("1.0.0.0")]
	[Serializable]
	[GeneratedAttribute]
	public class TextArg : SimpleEntity
	{
		#region 
		public const string P_Key = "Key";
		public const string P_Value = "Value";

		public const string METADATA_NAME = "VALRELIO.Report.Facade.TextArg";
		/// <summary>
		/// This overload lets a caller supply a type name other than METADATA_NAME.
		/// </summary>
		public TextArg(string typeName) : base(typeName)
		{
        }
        public TextArg() : base(METADATA_NAME)
		{
        }
        /// <summary>
        /// Used when the instance is rebuilt by runtime serialization; the base class restores its
        /// state.
        /// </summary>
        protected TextArg(SerializationInfo info, StreamingContext context) : base(info, context)
		{
        }

		/// <summary>
		/// 键值
		/// </summary>		
		public string Key
		{
			get { return this.GetString(P_Key); }
			set { this.SetString(P_Key,value); }
		}

		/// <summary>
		/// 键值引用的变量的值
		/// </summary>		
		public string Value
		{
			get { return this.GetString(P_Value); }
			set { this.SetString(P_Value,value); }
		}
		#endregion
    }
}
