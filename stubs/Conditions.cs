// Platform stand-in (parts 4 and 6 of shared/design.md): a criteria turned into a plain query whose
// condition is written as GSql over a query entity's columns, for SQL sent to the report server.
using System;

namespace VALRELIO.Runtime.Biz.Query
{
    public partial class Criteria : IExtendConditionInfo
    {
        /// <summary>Joins that conditions added (the permission stand-in adds none).</summary>
        public string JoinSneppet { get { return string.Empty; } }

        public object ToQuery(VALRELIO.Runtime.Metadata.Model.Query.IQueryEntityInfo queryEntity, bool withKey, string dataSourceName)
        {
            throw new NotImplementedException(Pending.Runtime);
        }
    }

    public interface IExtendConditionInfo
    {
        string JoinSneppet { get; }
    }

    public interface IPlainQuery
    {
        Condition Condition { get; }
    }

    /// <summary>A criteria's condition, written as GSql over a query entity's columns.</summary>
    public class Condition
    {
        public string ToGSQLString(VALRELIO.Runtime.Metadata.Model.Query.IQueryEntityInfo queryEntity)
        {
            throw new NotImplementedException(Pending.Runtime);
        }
    }
}
