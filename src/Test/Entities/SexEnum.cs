/*
 * Defines a closed enumeration of sexes with two items, each built from a name and a string value.
 * The explicit conversions and ValueOf look items up by value through EnumFactory, Parser looks
 * them up by name, and GetEnumItems lists the items registered under METADATA_NAME.
 */
using System;
using System.Runtime.Serialization;

using VALRELIO.Runtime.DataObject.Enums;

namespace VALRELIO.Report.Test.Entities
{
    /// <summary>
    /// 性别
    /// </summary>
    [Serializable]
    [VALRELIO.Runtime.Core.Loaders.Business(Name = "VALRELIO.Report.Test.SexEnum", MetadataType = VALRELIO.Runtime.Core.Loaders.MetadataRuntimeType.ENUM)]
    [VALRELIO.Runtime.Core.Loaders.Generated]
    [VALRELIO.Runtime.Core.Loaders.Version(Version = "1.0.0.0")]
    public class SexEnum : VALRELIOEnum
    {
        public const String METADATA_NAME = "VALRELIO.Report.Test.SexEnum";

        /// <summary>
        /// Names and values differ, so "male" is the name to use with Parser, and "1" is the value
        /// to use with ValueOf or the string cast.
        /// </summary>
        public static readonly SexEnum male = new SexEnum ("male", "1");

        public static readonly SexEnum female = new SexEnum ("female", "0");


        /// <summary>
        /// The constructor is private, so these two static fields are the only items this class
        /// creates in code.
        /// </summary>
        private SexEnum(String name, String value) : base(METADATA_NAME, name, value, false)
        {
        }

        protected SexEnum(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public static explicit operator SexEnum(String value)
        {
            return (SexEnum)EnumFactory.ValueOf(METADATA_NAME, value);
        }

        /// <summary>
        /// Returns the value rather than the name, so (String)SexEnum.female gives "0"; a null
        /// argument throws NullReferenceException.
        /// </summary>
        public static explicit operator String(SexEnum e)
        {
            return e.Value;
        }


        
        public static SexEnum[] GetEnumItems()
        {
            return (SexEnum[])InnerGetEnumItems(METADATA_NAME).ToArray(typeof(SexEnum));
        }

        public static SexEnum Parser(String name)
        {
            return (SexEnum)EnumFactory.Parse(METADATA_NAME, name);
        }

        public static SexEnum ValueOf(String value)
        {
            return (SexEnum)EnumFactory.ValueOf(METADATA_NAME, value);
        }
    }
}
