/*
 * Defines the plugin URL type as a metadata-registered enum with three fixed members. Each member
 * pairs a name with a numeric string value. Parser looks members up by name through EnumFactory,
 * while ValueOf and the cast from string look them up by value. Casting back to string yields the
 * value.
 */
using System;

using System;
using System.Linq;
using System.Runtime.Serialization;
using VALRELIO.Runtime.DataObject.Enums;
using VALRELIO.Runtime.Core.Loaders;
namespace VALRELIO.Report.Manager.Entities
{
[Business(MetadataName = PluginUrlType.METADATA_NAME, MetadataType = "VALRELIO.Runtime.Enum")]
			[Version(Value = "1.0.0.0")]
			[Serializable]
			[Generated]
			public class PluginUrlType : VALRELIOEnum
			{
			
				public const string METADATA_NAME = "VALRELIO.Report.Manager.PluginUrlType";

				/// <summary>
				/// The constructor is private, so the three static fields below are the only
				/// members.
				/// </summary>
				private PluginUrlType(String name, String value): base("VALRELIO.Report.Manager.PluginUrlType", name, value, false)
				{}

				protected PluginUrlType(SerializationInfo info, StreamingContext context) : base(info, context) {}

				/// <summary>
				/// Lookup is by value, so (PluginUrlType)"2" gives UDPluginUrl.
				/// </summary>
				public static explicit operator PluginUrlType(string value)
				{
					return (PluginUrlType)EnumFactory.ValueOf(METADATA_NAME, value);
				}

				public static explicit operator string(PluginUrlType e)
				{
					return e.Value; 
				}
            public static readonly PluginUrlType NoPluginUrl = new PluginUrlType("NoPluginUrl", "1");

            public static readonly PluginUrlType UDPluginUrl = new PluginUrlType("UDPluginUrl", "2");

            public static readonly PluginUrlType LRPluginUrl = new PluginUrlType("LRPluginUrl", "3");
											 
				
				/// <summary>
				/// Returns the items registered under METADATA_NAME, converted to a PluginUrlType
				/// array.
				/// </summary>
				public static PluginUrlType[] GetEnumItems()
				{
					return 
		(PluginUrlType[])VALRELIOEnum.InnerGetEnumItems(METADATA_NAME).ToArray(typeof(PluginUrlType));
				}
				
				/// <summary>
				/// Lookup is by name, for example "LRPluginUrl", unlike ValueOf and the string
				/// cast.
				/// </summary>
				public static PluginUrlType Parser(string name)
				{
					return (PluginUrlType)EnumFactory.Parse(METADATA_NAME, name);
				}
				
				public static PluginUrlType ValueOf(string value)
				{
					return (PluginUrlType)EnumFactory.ValueOf(METADATA_NAME, value);
				}
				
			}
}
