/*
 * Builds native SQL that selects the chosen properties of one entity instance, filtered on the
 * entity's key property. At runtime the filter value is QueryParameter.EntityKeyValue; at design
 * time it is the named parameter ":sys_entity_id". Properties are aliased as "root_" plus their
 * unsigned hash, and the GSQL is translated to the dialect from ReportHelper.GetNativeDb().
 */
using System;
using System.Collections.Generic;
using VALRELIO.Report.Facade.Entities;
using VALRELIO.Runtime.Metadata.Model.Entity;
using VALRELIO.Runtime.GSql.Dialect;
using VALRELIO.Runtime.EntityService.Entity;
using VALRELIO.Runtime.DataObject;
using VALRELIO.Runtime.GSql.Client.Translator;
using VALRELIO.Runtime.GSql.Client;
using VALRELIO.Report.Biz.Facade.XmlConfig;

namespace VALRELIO.Report.Biz.Facade.SqlCreator
{
    /// <summary>
    /// 实体sql创建器
    /// </summary>
    class EntitySqlCreator : AbstractISqlCreator
    {
        private bool _isRuntime = false;
        private QueryParameter _parameter;
        private VALRELIODataSet _dataSet;
        public EntitySqlCreator(QueryParameter parameter)
        {
            _isRuntime = true;
            _parameter = parameter;
        }

        public EntitySqlCreator(VALRELIODataSet dataSet)
        {
            _isRuntime = false;
            _dataSet = dataSet;
        }


        public override string CreateSql()
        {
            string fullName = _isRuntime ? _parameter.ReportDs.FullName : _dataSet.FullName;
            object value = null;
            string gsql = null;
            IDictionary<string, string> names = new Dictionary<string, string>();
            IEntityInfo entityInfo = MetadataHelper.GetEngine().TryGetObject<IEntityInfo>(fullName);
            string[] properties = null;
            if (_isRuntime)
            {
                value = _parameter.EntityKeyValue;
                properties = _parameter.ReportDs.Prop.Split(new char[] { ';' });
            }
            else
            {
                value = ":sys_entity_id";
                properties = _dataSet.Properties.Split(new char[] { ';' });
            }
            // Example: a hash of -1 becomes 4294967295, so the alias is "root_4294967295".
            // Duplicate names keep a single entry.
            foreach (string o in properties)
            {
                names[o] = "root_" + (uint)o.GetHashCode();
            }

            // The WHERE target is the name of the entity's key property, paired with the value
            // chosen above.
            gsql = GSQLHelper.CreatSelectSQL(fullName, names, entityInfo.EntityKey.PropertyName, value);
            IDialect dialect = TranslatorFactory.GetTranslator(ReportHelper.GetNativeDb());
            var sql = dialect.TranslateGSql(gsql);
            return sql;
        }
    }
}
