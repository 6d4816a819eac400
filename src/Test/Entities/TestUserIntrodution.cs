/*
 * Defines a serializable entity for one work-history introduction. It holds a long ID, a company
 * name, a count of work years, a description and an offer, all read and written through base
 * accessors keyed by the P_ constants. It also holds a reference to its ReportTestUser, through
 * the base entity accessors, which is the same type whose TestUserIntrodutions list holds items of
 * this class. EntityKey pairs the type name with the current ID.
 */
using System;
using System.Runtime.Serialization;
using VALRELIO.Runtime.DataObject.Entity;
using VALRELIO.Runtime.DataObject.Extensions;
using VALRELIO.Runtime.Core.Loaders;

namespace VALRELIO.Report.Test.Entities
{
    [Serializable]
    [Business(Name = "VALRELIO.Report.Test.TestUserIntrodution", MetadataType = MetadataRuntimeType.ENTITY)]
    [Generated]
    [Version(Version = "1.0.0.0")]
    public class TestUserIntrodution : BaseEntity
    {
        #region 属性

        public const String P_ID = "ID";
        public const String P_ComName = "ComName";
        public const String P_WorkYear = "WorkYear";
        public const String P_Description = "Description";
        public const String P_Offer = "Offer";
        /// <summary>
        /// This key is used with GetEntity and SetEntity, so the owner is kept as an entity
        /// reference rather than as a stored ID.
        /// </summary>
        public const String P_ReportTestUser = "ReportTestUser";

        public const String METADATA_NAME = "VALRELIO.Report.Test.TestUserIntrodution";

        #endregion 属性

        public TestUserIntrodution(String typeName) : base(typeName)
        {
        }
		
        public TestUserIntrodution() : base(METADATA_NAME)
        {
        }

        protected TestUserIntrodution(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Each read gives a new key, so mutating a returned key does not change this entity's ID.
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

        public String ComName
        {
            get
            {
                return this.GetString(P_ComName);
            }
            set
            {
                this.SetString(P_ComName, value);
            }
        }

        public int WorkYear
        {
            get
            {
                return this.GetInteger(P_WorkYear);
            }
            set
            {
                this.SetInteger(P_WorkYear, value);
            }
        }

        public String Description
        {
            get
            {
                return this.GetString(P_Description);
            }
            set
            {
                this.SetString(P_Description, value);
            }
        }

        public String Offer
        {
            get
            {
                return this.GetString(P_Offer);
            }
            set
            {
                this.SetString(P_Offer, value);
            }
        }

        public ReportTestUser ReportTestUser
        {
            get
            {
                // The object returned by GetEntity is cast to ReportTestUser, so a value of any
                // other type under this key fails the cast.
                return (ReportTestUser)this.GetEntity(P_ReportTestUser);
            }
            set
            {
                this.SetEntity(P_ReportTestUser, value);
            }
        }

        #endregion 实体属性

    }
}
