/*
 * Defines the report test user as a serializable business entity, with no instance fields of its
 * own. Every property getter and setter goes through base-class accessors keyed by the P_ string
 * constants. ID is stored as a long, Name as a multilingual string, Sex as a SexEnum item, Age as
 * an int, and Address, Title and Degree as strings. The TestUserIntrodutions collection is reached
 * through a list accessor. EntityKey combines the runtime type name with the current ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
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
    [Business(Name = "VALRELIO.Report.Test.ReportTestUser", MetadataType = MetadataRuntimeType.ENTITY)]
    [Generated]
    [Version(Version = "1.0.0.0")]
    public class ReportTestUser : BaseEntity
    {
        #region 属性

        /// <summary>
        /// Each constant is the key that one property passes to the base accessors, so changing a
        /// value here changes where that property's data is stored and looked up.
        /// </summary>
        public const String P_ID = "ID";
        public const String P_Name = "Name";
        public const String P_Sex = "Sex";
        public const String P_Age = "Age";
        public const String P_Address = "Address";
        public const String P_Title = "Title";
        public const String P_Degree = "Degree";
        public const String P_TestUserIntrodutions = "TestUserIntrodutions";

        /// <summary>
        /// The parameterless constructor passes this name to the base; it matches the Name in the
        /// Business attribute above.
        /// </summary>
        public const String METADATA_NAME = "VALRELIO.Report.Test.ReportTestUser";

        #endregion 属性

        /// <summary>
        /// Lets a caller bind the instance to a type name other than METADATA_NAME; GetTypeName,
        /// and through it EntityKey, then uses that name.
        /// </summary>
        public ReportTestUser(String typeName) : base(typeName)
        {
        }
		
        public ReportTestUser() : base(METADATA_NAME)
        {
        }

        /// <summary>
        /// The serialization constructor takes no data of its own and forwards everything to the
        /// base class.
        /// </summary>
        protected ReportTestUser(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public LongKey EntityKey
		{
			get
			{
				// A new key is built on every read, so a key obtained earlier keeps its Value
				// after ID changes; for example, with ID 42 the key's Value is 42.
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
                // The setter stores the SexEnum object itself, and the getter casts whatever is
                // stored under P_Sex back to SexEnum.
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

        //  自动生成 - 单向集合/双向多对一集合
        public IList<TestUserIntrodution> TestUserIntrodutions
        {
            // There is no setter, so callers change the collection by adding or removing items on
            // the returned list rather than replacing it.
            get
            {
                return this.GetList<TestUserIntrodution>(P_TestUserIntrodutions);
            }
        }

        #endregion 实体属性

    }
}
