/*
 * Defines the data-set type as a metadata-registered enum with six fixed members. Each member
 * pairs a name with a numeric string value. Parser looks members up by name through EnumFactory,
 * while ValueOf and the cast from string look them up by value. Casting back to string yields the
 * value. SqlCreatorFactory and the report service branch on these members.
 */
using System;

using System;
using System.Linq;
using System.Runtime.Serialization;
using VALRELIO.Runtime.DataObject.Enums;
using VALRELIO.Runtime.Core.Loaders;
namespace VALRELIO.Report.Manager.Entities
{
[Business(MetadataName = DsType.METADATA_NAME, MetadataType = "VALRELIO.Runtime.Enum")]
			[Version(Value = "1.0.0.0")]
			[Serializable]
			[Generated]
			public class DsType : VALRELIOEnum
			{
			
				public const string METADATA_NAME = "VALRELIO.Report.Manager.DsType";

				/// <summary>
				/// The constructor is private, so the six static fields below are the only members.
				/// </summary>
				private DsType(String name, String value): base("VALRELIO.Report.Manager.DsType", name, value, false)
				{}

				/// <summary>
				/// Rebuilds a member during serialization by handing the stored data to the base
				/// enum.
				/// </summary>
				protected DsType(SerializationInfo info, StreamingContext context) : base(info, context) {}

				/// <summary>
				/// Lookup is by value, so (DsType)"4" gives entity, while "entity" is not a value.
				/// </summary>
				public static explicit operator DsType(string value)
				{
					return (DsType)EnumFactory.ValueOf(METADATA_NAME, value);
				}

				public static explicit operator string(DsType e)
				{
					return e.Value; 
				}
            public static readonly DsType query = new DsType("query", "1");

            public static readonly DsType sql = new DsType("sql", "2");

            public static readonly DsType custom = new DsType("custom", "3");

            public static readonly DsType entity = new DsType("entity", "4");

            public static readonly DsType childEntity = new DsType("childEntity", "5");

            public static readonly DsType statement = new DsType("statement", "6");
											 
				
				/// <summary>
				/// Returns the items registered under METADATA_NAME, converted to a DsType array.
				/// </summary>
				public static DsType[] GetEnumItems()
				{
					return 
		(DsType[])VALRELIOEnum.InnerGetEnumItems(METADATA_NAME).ToArray(typeof(DsType));
				}
				
				/// <summary>
				/// Lookup is by name, for example "childEntity", unlike ValueOf and the string
				/// cast.
				/// </summary>
				public static DsType Parser(string name)
				{
					return (DsType)EnumFactory.Parse(METADATA_NAME, name);
				}
				
				public static DsType ValueOf(string value)
				{
					return (DsType)EnumFactory.ValueOf(METADATA_NAME, value);
				}
				
			}
}
