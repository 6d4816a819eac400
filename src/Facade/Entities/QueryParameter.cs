/*
 * Carries one report query's inputs: the report data set, the Criteria filter, the business
 * component name, the text arguments and the entity key value. The SQL creators read
 * ReportDs.FullName, PFullName and Prop, fill named SQL parameters from TextArgs and use
 * EntityKeyValue as the entity filter value.
 */
using System.Collections.Generic;
using VALRELIO.Report.Manager.Entities;
using VALRELIO.Runtime.Biz.Query;

namespace VALRELIO.Report.Facade.Entities
{
    /// <summary>
    /// 报表查询参数。
    /// </summary>
    public class QueryParameter
    {
        private ReportDs _reportDs;
        private Criteria _criteria;
        private string _bizCompName;
        private IList<TextArg> _args;
        private object _entityKeyValue;

        public QueryParameter()
        {
            // TextArgs starts as an empty list, but its setter accepts any value, including null.
            _args = new List<TextArg>();
        }

        /// <summary>
        /// DsType reads through ReportDs, so it throws NullReferenceException until ReportDs is
        /// set.
        /// </summary>
        public DsType DsType
        {
            get { return _reportDs.DsType; }
        }

        public ReportDs ReportDs
        {
            get { return _reportDs; }
            set { _reportDs = value; }
        }

        public Criteria Criteria
        {
            get { return _criteria; }
            set { _criteria = value; }
        }

        public string BizCompName
        {
            get { return _bizCompName; }
            set { _bizCompName = value; }
        }

        public IList<TextArg> TextArgs
        {
            get { return _args; }
            set { _args = value; }
        }

        public object EntityKeyValue
        {
            get { return _entityKeyValue; }
            set { _entityKeyValue = value; }
        }
    }
}
