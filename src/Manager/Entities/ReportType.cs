/*
 * Implements an enum-like class over VALRELIOEnum with three static instances, Single, List and
 * Query, each carrying a name and a string value. Lookups by name or by value go through
 * EnumFactory under the type string. The private constructor allows no other instances from
 * outside, apart from deserialization.
 */
using System;
using System.Runtime.Serialization;
using VALRELIO.Runtime.DataObject.Enums;
namespace VALRELIO.Report.Manager.Entities
{
	[Serializable()]
	[VALRELIO.Runtime.Core.Loaders.Generated()]
    [VALRELIO.Runtime.Core.Loaders.Version("1.0.0.0")]
	[VALRELIO.Runtime.Core.Loaders.Business("VALRELIO.Report.Manager.ReportType", VALRELIO.Runtime.Core.Loaders.MetadataRuntimeType.Enum)]
	public class ReportType : VALRELIOEnum
	{
		public const string METADATA_NAME = "VALRELIO.Report.Manager.ReportType";
        
		//构造函数
		//-----------------------------------------------------------------------
		private ReportType(string name, string value) : base("VALRELIO.Report.Manager.ReportType", name, value, false){
		}

		//=====================================================================================================
		protected ReportType(SerializationInfo info, StreamingContext context) : base(info, context) { }
		//=====================================================================================================

		//枚举类型显式转成字符串类型.例:(string)EnumValue
		//------------------------------------------------------------------------
		public static explicit operator ReportType(string value){return (ReportType) EnumFactory.ValueOf("VALRELIO.Report.Manager.ReportType", value);}

		/// <summary>
		/// e.Value is read without a check, so converting a null ReportType throws
		/// NullReferenceException.
		/// </summary>
		public static explicit operator string(ReportType e)	{return e.Value;}

		/// <summary>
		/// These fields are built in textual order when the type is initialized, pairing Single
		/// with "1", List with "2" and Query with "3".
		/// </summary>
		public static readonly ReportType Single = new ReportType("Single", "1");
		public static readonly ReportType List = new ReportType("List", "2");
		public static readonly ReportType Query = new ReportType("Query", "3");
		public static ReportType[] GetEnumItems()
		{
			return (ReportType[])InnerGetEnumItems("VALRELIO.Report.Manager.ReportType").ToArray(typeof(ReportType));
		}
		
		/// <summary>
		/// Parser looks an instance up by name through EnumFactory.Parse, whereas ValueOf and the
		/// explicit conversion from string look one up by value.
		/// </summary>
		public static ReportType Parser(string name)
		{
			return (ReportType)EnumFactory.Parse("VALRELIO.Report.Manager.ReportType", name);
		}
		
		/// <summary>
		/// ValueOf performs the same EnumFactory.ValueOf call as the explicit conversion from
		/// string, so the two always agree.
		/// </summary>
		public static ReportType ValueOf(string value)
		{
			return (ReportType) EnumFactory.ValueOf("VALRELIO.Report.Manager.ReportType", value);
		}
	}
}
