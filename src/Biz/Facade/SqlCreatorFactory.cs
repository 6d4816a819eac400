/*
 * Picks the ISqlCreator that matches a data set's DsType. Query, entity and childEntity each get
 * their own creator, while sql and statement share NamedSqlSqlCreator. The QueryParameter overload
 * reads an already typed DsType and passes unknown types to ThrowHelper. The VALRELIODataSet
 * overload parses a string and returns null for unknown types. Both overloads return null for
 * custom, so a caller must handle a null creator.
 */
using System;
using VALRELIO.Report.Biz.Facade.XmlConfig;
using VALRELIO.Report.Biz.Facade.SqlCreator;

namespace VALRELIO.Report.Biz.Facade
{
    internal class SqlCreatorFactory
    {
        public static ISqlCreator GetSqlCreator(VALRELIO.Report.Facade.Entities.QueryParameter param)
        {
            if (param.DsType.Equals(Manager.Entities.DsType.query))
            {
                return new QuerySqlCreator(param);
            }
            else if (param.DsType.Equals(Manager.Entities.DsType.entity))
            {
                return new EntitySqlCreator(param);
            }
            else if (param.DsType.Equals(Manager.Entities.DsType.childEntity))
            {
                return new ChildEntitySqlCreator(param);
            }
            else if (param.DsType.Equals(Manager.Entities.DsType.sql) || param.DsType.Equals(Manager.Entities.DsType.statement))
            {
                return new NamedSqlSqlCreator(param);
            }
            else if (param.DsType.Equals(Manager.Entities.DsType.custom))
            {
                // A custom data set has no SQL creator, so null comes back instead of an object.
                return null;
            }
            else
            {
                // Unknown types go to ThrowHelper with the offending type and this class as
                // context.
                ThrowHelper.ThrowReportTypeIsUndefine(param.DsType, typeof(SqlCreatorFactory));
                return null;
            }
        }

        internal static ISqlCreator GetSqlCreator(VALRELIODataSet key)
        {
            // Parser matches by enum name, so "entity" resolves but the value string "4" does not.
            Manager.Entities.DsType type = Manager.Entities.DsType.Parser(key.DsType);

            if (type.Equals(Manager.Entities.DsType.query))
            {
                return new QuerySqlCreator(key);
            }
            else if (type.Equals(Manager.Entities.DsType.entity))
            {
                return new EntitySqlCreator(key);
            }
            else if (type.Equals(Manager.Entities.DsType.childEntity))
            {
                return new ChildEntitySqlCreator(key);
            }
            else if (type.Equals(Manager.Entities.DsType.sql) || type.Equals(Manager.Entities.DsType.statement))
            {
                return new NamedSqlSqlCreator(key);
            }
            else if (type.Equals(Manager.Entities.DsType.custom))
            {
                return null;
            }
            else
            {
                // Unlike the QueryParameter overload, an unknown type here yields null rather than
                // going through ThrowHelper.
                return null;
            }
        }


    }
}
