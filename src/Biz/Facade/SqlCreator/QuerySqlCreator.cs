/*
 * Builds SQL for a query-entity data set from its ';'-separated property list. At runtime the
 * query's Criteria, or a new one if it is absent, gets the read-permission condition for the
 * query's entity. That condition is checked under the current business component's "GetEntityList"
 * authorization item. The criteria are then turned into a plain query condition, which becomes the
 * WHERE clause, and their join snippet is appended as a join suffix. Design mode produces the bare
 * select. Translation targets NativeDb.SqlServer rather than the value of
 * ReportHelper.GetNativeDb().
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALRELIO.Report.Biz.Facade.XmlConfig;
using VALRELIO.Report.Facade.Entities;
using VALRELIO.Runtime.DataObject;
using VALRELIO.Runtime.Metadata.Model.Query;
using VALRELIO.Runtime.Biz.Query;
using VALRELIO.Runtime.Common.Context;
using VALRELIO.Auth.Permission;
using VALRELIO.Runtime.EntityService.Entity;
using VALRELIO.Runtime.EntityService.Query;
using VALRELIO.Runtime.GSql.Client.Translator;
using VALRELIO.Runtime.GSql.Client;

namespace VALRELIO.Report.Biz.Facade.SqlCreator
{
    class QuerySqlCreator : AbstractISqlCreator
    {
        private QueryParameter _parameter;
        private VALRELIODataSet _dataSet;
        private bool _isRuntime = false;
        public QuerySqlCreator(QueryParameter parameter)
        {
            _parameter = parameter;
            _isRuntime = true;
        }

        public QuerySqlCreator(VALRELIODataSet dataSet)
        {
            _dataSet = dataSet;
            _isRuntime = false;
        }

        public override string CreateSql()
        {
            string fullName = _isRuntime ? _parameter.ReportDs.FullName : _dataSet.FullName;
            IQueryEntityInfo queryEntityInfo = MetadataHelper.GetEngine().TryGetObject<IQueryEntityInfo>(fullName);
            ThrowHelper.ValidatorQueryEntity(fullName, queryEntityInfo, GetType());
            string sql = string.Empty;
            string[] toSelect = null;
            if (_isRuntime)
            {
                toSelect = _parameter.ReportDs.Prop.Split(new char[] { ';' });
            }
            else
            {
                toSelect = _dataSet.Properties.Split(new char[] { ';' });
            }
            IList<string> toSelectList = toSelect.ToList();
            GSqlBuilder gsqlBuilder = GSQLHelper.CreatSelectSQL(fullName, toSelectList);
            if (_isRuntime)
            {

                Criteria criteria = _parameter.Criteria;
                // A missing Criteria is replaced by an empty one so the permission condition can
                // still be appended.
                if (criteria == null) criteria = new Criteria();
                string bizCompName = DataContextManager.RequestContext.BizComponentName;
                var key = new VALRELIO.Auth.Permission.Caching.OperationAuthKey() { BizComponentName = bizCompName, OperationName = "GetEntityList", MetadataName = queryEntityInfo.EntityName };
                var codeItem = VALRELIO.Auth.Permission.Caching.PermissionCache.GetAuthItem(key);
                // The authorization scope covers only the permission append, which reads the item
                // for this component, operation and entity.
                using (new AuthCodeScope(codeItem))
                {
                    PermissionUtils.AppendPermissionConditionForRead(queryEntityInfo.EntityName, criteria);
                }
                // The criteria, now including permission conditions, supply both the join snippet
                // below and the WHERE condition.
                var condition = criteria as IExtendConditionInfo;
                var cd = (criteria.ToQuery(queryEntityInfo, false, "default") as IPlainQuery).Condition;

                var supplement = new VALRELIO.Runtime.Metadata.Model.Query.SelectBuilder.SqlSupplement();
                supplement.Join.StrSufix.Append(condition.JoinSneppet);
                // When the criteria produce no condition, no WHERE clause is added, but the join
                // suffix is still applied.
                if (cd != null)
                {
                    gsqlBuilder.SelectBuilder.WHERE(cd.ToGSQLString(queryEntityInfo));
                }
                sql = gsqlBuilder.ToGsql(supplement);
            }
            else
            {
                sql = gsqlBuilder.ToGsql();
            }
            var gsql = TranslatorFactory.GetTranslator(NativeDb.SqlServer).TranslateGSql(sql);
            return gsql;
        }
    }
}
