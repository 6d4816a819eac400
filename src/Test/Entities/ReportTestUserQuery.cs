/*
 * Defines the query-side twin of the report test user, under its own metadata name and derived
 * from SimpleEntity rather than BaseEntity. It has the same scalar properties: ID, Name, Sex, Age,
 * Address, Title and Degree. Each one reads and writes through the base accessors, keyed by P_
 * constants whose values match those in ReportTestUser. It has no introduction collection.
 * EntityKey is built from the instance's type name and ID.
 */
using System;
using System.Runtime.Serialization;
using VALRELIO.Runtime.DataObject.Entity;
using VALRELIO.Runtime.DataObject.Extensions;
using VALRELIO.Runtime.Core.Loaders;

namespace VALRELIO.Report.Test.Entities
{
    /// <summary>
    /// 报表测试用户
    /// </summary>
    [Serializable]
    [Business(Name = "VALRELIO.Report.Test.ReportTestUserQuery", MetadataType = MetadataRuntimeType.ENTITY)]
    [Generated]
    [Version(Version = "1.0.0.0")]
    public class ReportTestUserQuery : SimpleEntity
    {
        #region 属性

        /// <summary>
        /// These keys have the same string values as the ReportTestUser constants, so the matching
        /// properties of the two types use identical keys.
        /// </summary>
        public const String P_ID = "ID";
        public const String P_Name = "Name";
        public const String P_Sex = "Sex";
        public const String P_Age = "Age";
        public const String P_Address = "Address";
        public const String P_Title = "Title";
        public const String P_Degree = "Degree";

        /// <summary>
        /// This name differs from ReportTestUser's, so the two types are told apart by metadata
        /// name even though their properties line up.
        /// </summary>
        public const String METADATA_NAME = "VALRELIO.Report.Test.ReportTestUserQuery";

        #endregion 属性

        public ReportTestUserQuery(String typeName) : base(typeName)
        {
        }
		
        public ReportTestUserQuery() : base(METADATA_NAME)
        {
        }

        protected ReportTestUserQuery(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Each read returns a new LongKey whose type name comes from GetTypeName, so it follows
        /// whatever name the constructor received; its Value is the current ID.
        /// </summary>
        public LongKey EntityKey
		{
			get
			{
				LongKey key = new LongKey(this.GetTypeName());
				key.Value = this.ID;
				return key;
			}
		}

        #region 实体属性

        public long ID
        {
            get
            {
                return this.GetLong(P_ID);
            }
            set
            {
                this.SetLong(P_ID, value);
            }
        }

        //  自动生成 - 多语言
        public MultilingualString Name
        {
            get
            {
                return this.GetMultilingualString(P_Name);
            }
            set
            {
                this.SetMultilingualString(P_Name, value);
            }
        }

        public SexEnum Sex
        {
            get
            {
                // The stored SexEnum item is cast back on read, mirroring the setter, which stores
                // the item itself.
                return (SexEnum)this.Get(P_Sex);
            }
            set
            {
                this.Set(P_Sex, value);
            }
        }

        public int Age
        {
            get
            {
                return this.GetInteger(P_Age);
            }
            set
            {
                this.SetInteger(P_Age, value);
            }
        }

        public String Address
        {
            get
            {
                return this.GetString(P_Address);
            }
            set
            {
                this.SetString(P_Address, value);
            }
        }

        public String Title
        {
            get
            {
                return this.GetString(P_Title);
            }
            set
            {
                this.SetString(P_Title, value);
            }
        }

        public String Degree
        {
            get
            {
                return this.GetString(P_Degree);
            }
            set
            {
                this.SetString(P_Degree, value);
            }
        }


        #endregion 实体属性

    }
}
