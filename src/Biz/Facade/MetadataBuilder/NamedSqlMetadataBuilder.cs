/*
 * Reads a named SQL statement's metadata, addressed as "namespace;statement", and turns it into
 * report structures. GetSemantic builds a Semantic from the statement's parameters and from the
 * result-map columns that the data set selects, adding enum details when the map's root object is
 * an entity. GetPropertyTree builds a MetadataPropertyTree from the same statement's parameters
 * and from every result column. Both methods look up the namespace through the metadata engine and
 * check it with ThrowHelper. They stop at the first statement whose name matches and pass
 * non-select statements to ThrowHelper.ThrowReportException. When no statement matches, the
 * returned object has no parameters or properties.
 */
using System;
using System.Linq;
using VALRELIO.Report.Biz.XmlConfig;
using VALRELIO.Runtime.Metadata.Model.NamedSql;
using VALRELIO.Runtime.DataObject;
using VALRELIO.Runtime.Metadata.Model.Entity;
using VALRELIO.Report.Biz.Facade.XmlConfig;

namespace VALRELIO.Report.Biz.Facade.MetadataBuilder
{
    /// <summary>
    /// 命名sql元数据构造器。
    /// </summary>
    class NamedSqlMetadataBuilder : AbstractMetadatPropertyTreeBuilder
    {

        /// <summary>
        /// FullName is split on ';', so "ns;stmt" gives namespace "ns" and statement "stmt". Parts
        /// after the second are ignored, and a name without ';' leaves both parts empty.
        /// </summary>
        public override Semantic GetSemantic(VALRELIODataSet dataSet)
        {
            Semantic semantic = new Semantic();
            semantic.SemanticType = VALRELIO.Report.Manager.Entities.DsType.sql.Name;
            //Split
            string[] names = dataSet.FullName.Split(new char[] { ';' });
            string nameSpace = string.Empty;
            string statementName = string.Empty;
            if (names.Length > 1)
            {
                nameSpace = names[0];
                statementName = names[1];
            }
            // Properties is the data set's ';'-separated selection, for example "x.col1;x.col2".
            // These entries decide which result columns become semantic properties.
            string[] properties = dataSet.Properties.Split(new char[] { ';' });
            INamedSqlInfo namedSqlInfo = MetadataHelper.GetEngine().TryGetObject<INamedSqlInfo>(nameSpace);
            ThrowHelper.ValidatorNamedSql(nameSpace, namedSqlInfo, this.GetType());
            // Only the first statement with a matching name is used; the break after it ends the
            // search.
            foreach (IStatementInfo statementInfo in namedSqlInfo.Statements)
            {
                if (statementName.Equals(statementInfo.Name))
                {
                    //Arguments
                    foreach (ISqlParamInfo paramInfo in statementInfo.Parameters)
                    {
                        // One argument is added for each statement parameter, in the order the
                        // statement declares them, and it carries only the parameter name.
                        semantic.SemanticArgs.Add(new Semantic.SemanticArg(paramInfo.Name));
                    }

                    // Only a select statement has a result map to report on.
                    ISelectInfo selectInfo = statementInfo as ISelectInfo;
                    if (selectInfo == null)
                    {
                        ThrowHelper.ThrowReportException("生成semantic时,命名sql【" + dataSet.FullName + "】不是查询语句", GetType());
                    }
                    // The result map is matched by name. If no map matches, the semantic keeps its
                    // arguments but gets no properties.
                    string mapName = selectInfo.ResultMap;
                    foreach (IResultMapInfo resultMapInfo in namedSqlInfo.ResultMaps)
                    {
                        if (mapName.Equals(resultMapInfo.Name))
                        {
                            // Enum details are looked up only when the map's root is an entity,
                            // because the property lookup below needs the entity's property list.
                            bool isEntityInfo = resultMapInfo.RootMetadataObject is IEntityInfo;
                            foreach (IResultInfo resultInfo in resultMapInfo.Results)
                            {
                                // Each selected property is matched on the part after its first
                                // ".", so "a.b" matches column "b". An entry without a "." is skipped.
                                foreach (string property in properties)
                                {
                                    string[] app = property.Split(new char[] { '.' });
                                    // "a.b.c" still matches column "b". If two selected entries
                                    // name the same column, that column is added twice.
                                    if (app.Length > 1 && resultInfo.ColumnName == app[1])
                                    {
                                        Semantic.SemanticProperty semanticProperty = new Semantic.SemanticProperty();
                                        semanticProperty.Name = resultInfo.ColumnName;
                                        semanticProperty.Value = resultInfo.PropertyName;
                                        //枚举
                                        if (isEntityInfo)
                                        {
                                            // LINQ First throws InvalidOperationException if the
                                            // entity has no property whose name equals the
                                            // result's PropertyName.
                                            IPropertyInfo p = (resultMapInfo.RootMetadataObject as IEntityInfo).GetAllProperties().First(pi => pi.Name == resultInfo.PropertyName);
                                            AddEnums(p, semanticProperty);
                                        }

                                        semantic.Properties.Add(semanticProperty);
                                    }
                                }
                            }
                            break;
                        }
                    }
                    break;
                }
            }
            return semantic;
        }

        /// <summary>
        /// Unlike GetSemantic, the tree lists every result column and does not filter by selected
        /// properties. Its name fields come from the namespace-level object and not from the
        /// statement.
        /// </summary>
        public override MetadataPropertyTree GetPropertyTree(string fullName)
        {
            string[] names = fullName.Split(new char[] { ';' });
            string nameSpace = string.Empty;
            string statementName = string.Empty;
            if (names.Length > 1)
            {
                nameSpace = names[0];
                statementName = names[1];
            }
            INamedSqlInfo namedSqlInfoResult = MetadataHelper.GetEngine().TryGetObject<INamedSqlInfo>(nameSpace);
            ThrowHelper.ValidatorNamedSql(nameSpace, namedSqlInfoResult, this.GetType());
            MetadataPropertyTree ds = new MetadataPropertyTree();

            foreach (IStatementInfo statementInfo in namedSqlInfoResult.Statements)
            {
                if (statementName.Equals(statementInfo.Name))
                {
                    //Arguments
                    foreach (ISqlParamInfo paramInfo in statementInfo.Parameters)
                    {
                        MetadataPropertyTree.MetadataParam uiParam = new MetadataPropertyTree.MetadataParam();
                        uiParam.Name = paramInfo.Name;
                        // Alias, Description and the parameter data type are stored as their
                        // ToString text.
                        uiParam.Alias = paramInfo.Alias.ToString();
                        uiParam.Description = paramInfo.Description.ToString();
                        uiParam.DataType = paramInfo.ParamDataType.ToString();
                        ds.MetadataParams.Add(uiParam);
                    }

                    // Name, FullName and Text describe the whole named SQL container, so every
                    // statement in one namespace yields the same values here.
                    ds.Name = namedSqlInfoResult.Name;
                    ds.FullName = namedSqlInfoResult.FullName;
                    ds.Text = GetDisplayValue(namedSqlInfoResult);
                    ds.Type = VALRELIO.Report.Manager.Entities.DsType.sql.Name;
                    ISelectInfo selectInfo = statementInfo as ISelectInfo;
                    if (selectInfo == null)
                    {
                        ThrowHelper.ThrowReportException("命名sql【" + fullName + "】不是查询语句", GetType());
                    }
                    string mapName = selectInfo.ResultMap;
                    foreach (IResultMapInfo resultMapInfo in namedSqlInfoResult.ResultMaps)
                    {
                        if (mapName.Equals(resultMapInfo.Name))
                        {
                            foreach (IResultInfo resultInfo in resultMapInfo.Results)
                            {
                                string propertyName = resultInfo.PropertyName;
                                string columnName = resultInfo.ColumnName;
                                // Each node is built from the column name first and the property
                                // name second, in the same pairing that GetSemantic uses for Name
                                // and Value.
                                MetadataPropertyTree.MetadataPropertyNode node = new MetadataPropertyTree.MetadataPropertyNode(columnName,
                                                                                    propertyName);
                                ds.Properties.Add(node);
                            }
                            // Only the first result map with a matching name contributes nodes.
                            break;
                        }
                    }
                    break;
                }
            }
            return ds;
        }
    }
}
