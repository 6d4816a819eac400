/*
 * Builds SQL that selects the rows of a child entity belonging to one parent, for a report data
 * set. The constructor decides the mode: a runtime QueryParameter or a design-time
 * VALRELIODataSet. Both modes read the child and parent full names and the selected properties
 * from that source. CreateSql scans the parent's collection links for one pointing at the child,
 * takes the child-side property name and filters on it with the named parameter
 * ":sys_child_entity_f_id". It then aliases the selected properties and translates the GSQL to the
 * configured native dialect. Test produces GSQL through GSqlCreater with the same link and
 * parameter but does not translate it.
 */
using System;
using System.Collections.Generic;
using VALRELIO.Runtime.Metadata.Model.Entity;
using VALRELIO.Runtime.GSql.Dialect;
using VALRELIO.Runtime.EntityService.Entity;
using VALRELIO.Runtime.DataObject;
using VALRELIO.Runtime.GSql.Client.Translator;
using VALRELIO.Runtime.GSql.Client;
using VALRELIO.Report.Biz.Facade.XmlConfig;
using VALRELIO.Report.Facade.Entities;

namespace VALRELIO.Report.Biz.Facade.SqlCreator
{
    /// <summary>
    /// 子实体sql创建器
    /// </summary>
    class ChildEntitySqlCreator : AbstractISqlCreator
    {
        /// <summary>
        /// _isRuntime records which constructor ran, and so whether _parameter or _dataSet is set;
        /// the other field stays null.
        /// </summary>
        private QueryParameter _parameter;
        private VALRELIODataSet _dataSet;
        private bool _isRuntime;
        public ChildEntitySqlCreator(QueryParameter param)
        {
            _parameter = param;
            _isRuntime = true;
        }

        public ChildEntitySqlCreator(VALRELIODataSet dataSet)
        {
            _dataSet = dataSet;
            _isRuntime = false;
        }

        public string Test()
        {
            string fullName = _isRuntime ? _parameter.ReportDs.FullName : _dataSet.FullName;
            string fullParentName = _isRuntime ? _parameter.ReportDs.PFullName : _dataSet.PFullName;
            IEntityInfo entityInfo = MetadataHelper.GetEngine().TryGetObject<IEntityInfo>(fullName);

            IPersistentEntityInfo parentEntityInfo = MetadataHelper.GetEngine().TryGetObject<IPersistentEntityInfo>(fullParentName);
            string linkName = string.Empty;
            // If several collection links point at the child entity, the last one found wins. If
            // none does, linkName stays empty.
            foreach (ILinkPropertyInfo lp in parentEntityInfo.GetAllLinkProperties())
            {
                if (lp.IsCollection)
                {
                    IPersistentEntityInfo oe = lp.OppositeEntity;
                    if (oe.FullName.Equals(entityInfo.FullName))
                    {
                        linkName = lp.OppositeProperty.Name;
                    }
                }
            }
            GSqlCreater sqlCreater = new GSqlCreater(fullName, linkName, ":sys_child_entity_f_id");
            var gsql = sqlCreater.SQL();
            return gsql;
        }

        public override string CreateSql()
        {
            string fullName = _isRuntime ? _parameter.ReportDs.FullName : _dataSet.FullName;
            string fullParentName = _isRuntime ? _parameter.ReportDs.PFullName : _dataSet.PFullName;
            IEntityInfo entityInfo = MetadataHelper.GetEngine().TryGetObject<IEntityInfo>(fullName);
            IPersistentEntityInfo parentEntityInfo = MetadataHelper.GetEngine().TryGetObject<IPersistentEntityInfo>(fullParentName);
            string linkName = string.Empty;
            foreach (ILinkPropertyInfo lp in parentEntityInfo.GetAllLinkProperties())
            {
                if (lp.IsCollection)
                {
                    IPersistentEntityInfo oe = lp.OppositeEntity;
                    if (oe.FullName.Equals(entityInfo.FullName))
                    {
                        // The filter property is the opposite side of the link, that is, the
                        // child's property that refers back to the parent.
                        linkName = lp.OppositeProperty.Name;
                    }
                }
            }
            // Both modes filter on this named parameter; no parent key value is inserted into the
            // SQL.
            object value = ":sys_child_entity_f_id";
            string gsql = null;
            IDictionary<string, string> names = new Dictionary<string, string>();
            string[] properties = null;
            if (_isRuntime)
            {
                properties = _parameter.ReportDs.Prop.Split(new char[] { ';' });
            }
            else
            {
                properties = _dataSet.Properties.Split(new char[] { ';' });
            }
            // Each property gets the alias "root_" plus its hash as an unsigned number. A hash of
            // -5 becomes 4294967291, giving "root_4294967291" with no minus sign. Repeated
            // property names overwrite the same dictionary entry.
            foreach (string o in properties)
            {
                names[o] = "root_" + (uint)o.GetHashCode();
            }
            gsql = GSQLHelper.CreatSelectSQL(fullName, names, linkName, value);
            // The SQL dialect comes from ReportHelper.GetNativeDb().
            IDialect dialect = TranslatorFactory.GetTranslator(ReportHelper.GetNativeDb());
            var sql = dialect.TranslateGSql(gsql);
            return sql;
        }
    }
}
