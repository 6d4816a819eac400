/*
 * Implements the report service's operations over runtime metadata. It builds semantic XML for
 * data sets and builds the metadata tree as serialized XML. It also replaces a report's data sets
 * and parameters, stores released SQL, and renders a named SQL statement with its parameters.
 * Metadata builders and SQL creators are chosen per data set through DsType. GetQueryKey stores
 * one ReportReleaseSql row per parameter under a single sequence number, so the returned key
 * groups a whole query. Private helpers turn runtime model-tree nodes, recursively, into
 * serializable MetadataTreeNode objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using VALRELIO.Runtime.Core.Loaders;
using VALRELIO.Report.Biz.Facade.XmlConfig;
using VALRELIO.Report.Manager.Entities;
using VALRELIO.Report.Biz.Facade;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.IO;
using VALRELIO.Report.Biz.XmlConfig;
using VALRELIO.Report.Manager.Services;
using VALRELIO.Runtime.Biz.Service;
using VALRELIO.Runtime.Biz.Query;


namespace VALRELIO.Report.Facade.Services
{
    [Business(MetadataName = "VALRELIO.Report.Facade.ReportService")]
    public class ReportServiceService : AbstractReportServiceService
    {
        #region AbstractReportServiceService 抽象方法实现

        [Generated]
        protected override string GetSemanticXmls(VALRELIODataSet[] keys)
        {
            StringBuilder sb = new StringBuilder();
            // An empty keys array returns an empty string, not an empty semanticArray element.
            if (keys.Length > 0)
            {
                IList<Semantic> semanticList = new List<Semantic>();
                for (int i = 0; i < keys.Length; i++)
                {
                    VALRELIODataSet key = keys[i];
                    // The builder is chosen per key, so one request can mix query, entity and SQL
                    // data sets.
                    IMetadataBuilder builder = MetadataBuilderFactory.GetMetadataBuilder(VALRELIO.Report.Manager.Entities.DsType.Parser(key.DsType));
                    Semantic semantic = builder.GetSemantic(key);
                    // Copying DsId and CacheKey makes each semantic element carry the identity of
                    // the data set it was built from.
                    semantic.DsId = key.DsId;
                    semantic.CacheKey = key.CacheKey;
                    semanticList.Add(semantic);
                }
                // A single root wraps all semantic elements, in the same order as keys.
                sb.Append("<semanticArray>");
                foreach (Semantic s in semanticList)
                {
                    sb.Append(s.ToXMLString());
                }
                sb.Append("</semanticArray>");
            }
            return sb.ToString();
        }

        [Generated]
        protected override string GetMetadataPropertyTree(string fullName, string dsType)
        {

            // dsType is parsed by name, for example "entity", before choosing the builder that
            // resolves fullName.
            IMetadataBuilder builder = MetadataBuilderFactory.GetMetadataBuilder(VALRELIO.Report.Manager.Entities.DsType.Parser(dsType));

            return builder.GetPropertyTree(fullName).ToXMLString();
        }

        [Generated]
        protected override string GetMetadataTree(string arg)
        {
            VALRELIO.Runtime.Metadata.Engine.IMetadataEngine engine = VALRELIO.Runtime.DataObject.MetadataHelper.GetEngine();

            // The tree is read from the metadata engine under the fixed name "ReportMetadataTree".
            VALRELIO.Runtime.Metadata.ModelTree.IModelTreeNode[] treeNodes = engine.GetTreeNode("ReportMetadataTree");

            MetadataTree mTree = new MetadataTree();

            // PrivateBuildTreeNodes is used here, so entity nodes get no childEntity children.
            // Labels also fall back to Name when Alias is empty.
            VALRELIO.Report.Biz.XmlConfig.MetadataTreeNode[] treeResultNodes = PrivateBuildTreeNodes(treeNodes);

            mTree.Roots.AddRange(treeResultNodes);

            XmlSerializerFactory factory = new XmlSerializerFactory();

            // The serializer is built for the runtime type of mTree, and the whole tree, with
            // nested Childrens, is written to one XML string.
            XmlSerializer xser = factory.CreateSerializer(mTree.GetType());

            StringWriter sw = new StringWriter();

            xser.Serialize(sw, mTree);

            return sw.ToString();

        }


        [Generated]
        protected override void EditReport(ReportInfo report)
        {
            IReportDsService reportDsService = ServiceFactory.GetService<IReportDsService>();
            // Data-set rows and parameter rows of the first report version are deleted before
            // SaveChanges. ReportVersions must hold at least one version.
            VALRELIOService.DeleteEntityByFilter(reportDsService, Filter.Equal("ReportVersion", report.ReportVersions[0].ID));

            IReportParamService reportParamService = ServiceFactory.GetService<IReportParamService>();

            VALRELIOService.DeleteEntityByFilter(reportParamService, Filter.Equal("ReportVersion", report.ReportVersions[0].ID));

            IReportInfoService reportInfoService = ServiceFactory.GetService<IReportInfoService>();
            // The save runs only after both deletions, so the report's current data sets and
            // parameters are what remain afterwards.
            reportInfoService.SaveChanges(report);
        }


        #region
        [Generated]
        protected override long GetQueryKey(VALRELIO.Report.Facade.Entities.QueryParameter[] parameters)
        {
            IReportReleaseSqlService sqlService = ServiceFactory.GetService<IReportReleaseSqlService>();
            // One sequence value is drawn per call, and every row inserted below shares it as
            // SqlKey.
            long sequence = VALRELIO.Runtime.EntityService.EntityServiceUtils.GetNextSequence(RELEASQL_TABLE_NAME);

          
            foreach (VALRELIO.Report.Facade.Entities.QueryParameter param in parameters)
            {
                VALRELIO.Report.Facade.Entities.ReportReleaseSql releaseSql = new VALRELIO.Report.Facade.Entities.ReportReleaseSql();
                // Each parameter gets its own creator from SqlCreatorFactory, chosen by the
                // parameter's DsType.
                ISqlCreator sqlCreator = SqlCreatorFactory.GetSqlCreator(param);
                releaseSql.Sql = sqlCreator.CreateSql();
                releaseSql.DsName = param.ReportDs.DsName;
                releaseSql.SqlKey = sequence;
                // TextArgs are flattened to "k1=v1&k2=v2" by GetQuertyArgsString.
                releaseSql.QueryArgs = GetQuertyArgsString(param.TextArgs);
                releaseSql.SqlArgs = sqlCreator.CreateSqlArgs();
                // Rows are inserted one at a time, so a failure partway leaves the earlier rows
                // under this sequence in place.
                sqlService.InsertEntity(releaseSql);
            }
            return sequence;
        }

        [Generated]
        protected override string GetNameSql(string fullName, string args)
        {
            // Statement nodes in the tree use fullName in the form name;statement, and the ';'
            // becomes '.' to form the executor path. For example, "A.B;Sel" becomes "A.B.Sel".
            VALRELIO.Runtime.NamedSql.Ibatis.ISqlStatementExecutor executor = VALRELIO.Runtime.NamedSql.NamedSqlUtils.GetExecutor("default", fullName.Replace(';', '.'));
            IDictionary<string, object> dicParam = new Dictionary<string, object>();
            // Splitting on ';' and '#' turns "a=1;#;b=2" into "a=1", "", "", "b=2". Empty pieces
            // have no '=' and are skipped below.
            string[] listKeyValuePair = args.Split(new char[] { ';', '#', ';' });
            if (listKeyValuePair != null && listKeyValuePair.Length > 0)
            {
                foreach (var item in listKeyValuePair)
                {
                    if (item.Contains('='))
                    {
                        // A limit of 2 keeps later '=' characters in the value, so "a=x=y" gives
                        // key "a" and value "x=y". A repeated key makes Dictionary.Add throw.
                        string key = item.Split(new char[] { '=' }, 2)[0];
                        string value = item.Split(new char[] { '=' }, 2)[1];
                        dicParam.Add(key, value);
                    }
                }
            }
            var cmd = executor.GetDbCommand(dicParam);
            var sb = new StringBuilder();
            foreach (VALRELIO.Runtime.GSql.Client.ADO.GSqlParameter sqlParam in cmd.Parameters)
            {
                // Each parameter is written as name;#;value;#;type followed by "&&". For example,
                // parameter p with value 5 becomes "p;#;5;#;" plus its type and "&&".
                sb.Append(string.Format("{0}&&", string.Format("{0};#;{1};#;{2}", sqlParam.ParameterName, sqlParam.Value, sqlParam.GSqlDbType)));
            }
            // dsType holds the command's SQL text from here on, not a data-set type.
            string dsType = cmd.CommandText;
            var translator = VALRELIO.Runtime.GSql.Client.Translator.TranslatorFactory.GetTranslator(VALRELIO.Report.Biz.ReportHelper.GetNativeDb());
            try
            {
                // If translation to the native database dialect fails, the untranslated text is
                // kept and the error is only logged, so a result is still returned.
                dsType = translator.TranslateGSql(dsType);
            }
            catch (Exception ex)
            {
                log.WriteExceptionLog(ex, "报表服务，解析命名sql出错;sql原始格式：[" + dsType + "].在报表设计期允许出错。");
            }
            // The result is all parameter entries first, followed by the SQL text.
            sb.Append(dsType);
            return sb.ToString();
        }
        #endregion


        #endregion



        #region 私有方法

        /// <summary>
        /// Converts model-tree nodes recursively, labelling each with its Alias. Unlike
        /// PrivateBuildTreeNodes, it adds one childEntity child per collection link property of an
        /// entity.
        /// </summary>
        private VALRELIO.Report.Biz.XmlConfig.MetadataTreeNode[] BuildTreeNodes(VALRELIO.Runtime.Metadata.ModelTree.IModelTreeNode[] treeNodes)
        {
            // A null input gives an empty array, so the recursive AddRange below needs no null
            // check.
            if (treeNodes == null)
            {
                //Tree节点为空的时候返回空的数组
                return new VALRELIO.Report.Biz.XmlConfig.MetadataTreeNode[0];
            }

            List<VALRELIO.Report.Biz.XmlConfig.MetadataTreeNode> localNodes = new List<MetadataTreeNode>();

            foreach (VALRELIO.Runtime.Metadata.ModelTree.IModelTreeNode node in treeNodes)
            {
                VALRELIO.Report.Biz.XmlConfig.MetadataTreeNode mnode = new VALRELIO.Report.Biz.XmlConfig.MetadataTreeNode();
                mnode.FullName = node.FullName;
                mnode.Text = node.Alias.ToString();
                if (node.LevelType == VALRELIO.Runtime.Metadata.ModelTree.NodeLevel.Element)
                {
                    if (node.NodeType == "Query")
                    {

                        mnode.Type = "query";
                    }
                    else if (node.NodeType == "Entity")
                    {
                        mnode.Type = "entity";
                        VALRELIO.Runtime.Metadata.Model.Entity.IPersistentEntityInfo entityInfo = (VALRELIO.Runtime.Metadata.Model.Entity.IPersistentEntityInfo)VALRELIO.Runtime.DataObject.MetadataHelper.GetEngine().TryGetObject(node.FullName);
                        foreach (var item in entityInfo.GetAllLinkProperties())
                        {
                            // Only collection links become childEntity nodes. Each is labelled by
                            // the opposite entity's alias, or by its description when the alias is
                            // empty.
                            if (item.IsCollection)
                            {
                                var oppEntity = item.OppositeEntity;
                                string OppEntityAlias = oppEntity.Alias == null ? "" : oppEntity.Alias.ToString();
                                string OppEntityDes = oppEntity.Description == null ? "" : oppEntity.Description.ToString();
                                var JHnode = new VALRELIO.Report.Biz.XmlConfig.MetadataTreeNode();
                                JHnode.Text = string.IsNullOrEmpty(OppEntityAlias) ? OppEntityDes : OppEntityAlias;
                                JHnode.FullName = oppEntity.FullName;
                                JHnode.Type = "childEntity";
                                mnode.Childrens.Add(JHnode);
                            }
                        }
                    }
                    else if (node.NodeType == "NamedSql")
                    {

                        // The first select statement marks the node as "sql". A named SQL node
                        // with no select statements keeps no Type.
                        bool defaultSign = true;
                        var namedsqlInfo = VALRELIO.Runtime.DataObject.MetadataHelper.GetEngine().TryGetObject<VALRELIO.Runtime.Metadata.Model.NamedSql.INamedSqlInfo>(node.FullName);

                        foreach (var statement in namedsqlInfo.Statements)
                        {
                            // Statements that are not ISelectInfo are skipped, so only select
                            // statements become statement children.
                            if (statement is VALRELIO.Runtime.Metadata.Model.NamedSql.ISelectInfo)
                            {
                                if (defaultSign)
                                {
                                    mnode.Type = "sql";
                                    mnode.FullName = node.FullName;
                                    mnode.Text = node.Alias.ToString();
                                }
                                defaultSign = false;
                                string sqlAlias = statement.Alias == null ? "" : statement.Alias.ToString();
                                string sqlDes = statement.Description == null ? "" : statement.Description.ToString();
                                var JHnode = new VALRELIO.Report.Biz.XmlConfig.MetadataTreeNode();
                                // The label is prefixed with the parent's text and ';', for
                                // example "Orders;List".
                                JHnode.Text = mnode.Text + ";" + (string.IsNullOrEmpty(sqlAlias) ? sqlDes : sqlAlias);
                                // The name;statement form of FullName is what GetNameSql later
                                // turns back into a dotted path.
                                JHnode.FullName = mnode.FullName + ";" + statement.Name;
                                JHnode.Type = "statement";
                                mnode.Childrens.Add(JHnode);
                            }
                        }


                    }
                }

                // Nested model-tree children come after any statement or childEntity children
                // already added to this node.
                if (node.HasChildren)
                {
                    VALRELIO.Report.Biz.XmlConfig.MetadataTreeNode[] childNodes = BuildTreeNodes(node.Children);
                    mnode.Childrens.AddRange(childNodes);
                }

                localNodes.Add(mnode);

            }

            return localNodes.ToArray();
        }

        /// <summary>
        /// Maps a ModuleTree record one-to-one onto a tree node, copying id, parent id, leaf flag,
        /// name and code.
        /// </summary>
        private VALRELIO.Report.Biz.XmlConfig.MetadataTreeNode CreateTreeNode(VALRELIO.Services.Common.Entities.ModuleTree node)
        {
            return new VALRELIO.Report.Biz.XmlConfig.MetadataTreeNode()
            {
                ID = node.ID,
                PID = node.PID,
                IsLeaf = node.IsLeaf,
                Text = node.Name,
                FullName = node.FullCode
            };
        }


        /// <summary>
        /// Joins arguments as key=value pairs separated by '&amp;'. For example, [a=1, b=2] gives
        /// "a=1&amp;b=2", and an empty list gives "".
        /// </summary>
        private string GetQuertyArgsString(IList<VALRELIO.Report.Facade.Entities.TextArg> args)
        {
            StringBuilder sb = new StringBuilder();
            foreach (VALRELIO.Report.Facade.Entities.TextArg arg in args)
            {
                sb.Append(string.Format("{0}={1}", arg.Key, arg.Value));
                sb.Append("&");
            }
            // Any argument appends at least "=&", so the length is then over 1 and the trailing
            // '&' is removed.
            if (sb.Length > 1)
                sb.Remove(sb.Length - 1, 1);

            return sb.ToString();
        }

        /// <summary>
        /// Used by GetMetadataTree. Labels come from GetDisplayValue, entity nodes stay leaves
        /// unless the model tree has children, and statement labels carry no parent prefix.
        /// </summary>
        private MetadataTreeNode[] PrivateBuildTreeNodes(VALRELIO.Runtime.Metadata.ModelTree.IModelTreeNode[] treeNodes)
        {
            // A null input gives an empty array, so the recursive AddRange below needs no null
            // check.
            if (treeNodes == null)
            {
                //Tree节点为空的时候返回空的数组
                return new VALRELIO.Report.Biz.XmlConfig.MetadataTreeNode[0];
            }

            List<VALRELIO.Report.Biz.XmlConfig.MetadataTreeNode> localNodes = new List<MetadataTreeNode>();

            foreach (VALRELIO.Runtime.Metadata.ModelTree.IModelTreeNode node in treeNodes)
            {
                VALRELIO.Report.Biz.XmlConfig.MetadataTreeNode mnode = new VALRELIO.Report.Biz.XmlConfig.MetadataTreeNode();
                mnode.FullName = node.FullName;
                mnode.Text = GetDisplayValue(node);
                if (node.LevelType == VALRELIO.Runtime.Metadata.ModelTree.NodeLevel.Element)
                {
                    if (node.NodeType == "Query")
                    {

                        mnode.Type = "query";
                    }
                    else if (node.NodeType == "Entity")
                    {
                        mnode.Type = "entity";
                    }
                    else if (node.NodeType == "NamedSql")
                    {
                        // The first select statement marks the node as "sql". A named SQL node
                        // with no select statements keeps no Type.
                        bool defaultSign = true;
                        var namedsqlInfo = VALRELIO.Runtime.DataObject.MetadataHelper.GetEngine().TryGetObject<VALRELIO.Runtime.Metadata.Model.NamedSql.INamedSqlInfo>(node.FullName);

                        foreach (var statement in namedsqlInfo.Statements)
                        {
                            if (statement is VALRELIO.Runtime.Metadata.Model.NamedSql.ISelectInfo)
                            {
                                if (defaultSign)
                                {
                                    mnode.Type = "sql";
                                    mnode.FullName = node.FullName;
                                    mnode.Text = GetDisplayValue(node);
                                }
                                defaultSign = false;
                                var JHnode = new VALRELIO.Report.Biz.XmlConfig.MetadataTreeNode();
                                // The statement label uses its own alias, or its Name when the
                                // alias is empty, with no parent prefix.
                                JHnode.Text = GetDisplayValue(statement);
                                // The name;statement form of FullName is what GetNameSql later
                                // turns back into a dotted path.
                                JHnode.FullName = mnode.FullName + ";" + statement.Name;
                                JHnode.Type = "statement";
                                mnode.Childrens.Add(JHnode);
                            }
                        }
                    }
                }

                // Nested model-tree children come after any statement children already added to
                // this node.
                if (node.HasChildren)
                {
                    VALRELIO.Report.Biz.XmlConfig.MetadataTreeNode[] childNodes = PrivateBuildTreeNodes(node.Children);
                    mnode.Childrens.AddRange(childNodes);
                }

                localNodes.Add(mnode);

            }

            return localNodes.ToArray();
        }

        /// <summary>
        /// Returns the Alias when it is non-empty, otherwise the Name.
        /// </summary>
        private string GetDisplayValue(VALRELIO.Runtime.Metadata.ModelTree.IModelTreeNode node)
        {
            if ((node.Alias == null) || string.IsNullOrEmpty(node.Alias.ToString()))
                return node.Name;
            return node.Alias.ToString();
        }

        /// <summary>
        /// Returns the Alias when it is non-empty, otherwise the Name; a null object gives an empty
        /// string.
        /// </summary>
        private string GetDisplayValue(VALRELIO.Runtime.Metadata.Model.IMetadataObject obj)
        {
            if (obj != null)
            {
                if ((obj.Alias == null) || string.IsNullOrEmpty(obj.Alias.ToString()))
                    return obj.Name;
                return obj.Alias.ToString();
            }
            return string.Empty;

        }

        /// <summary>
        /// 创建语义请求
        /// </summary>
        private void CreateSemantiProperties(VALRELIO.Runtime.Metadata.Model.Entity.IEntityInfo entityInfo, Semantic semantic)
        {
            // Only persistent and query properties produce entries. A multilingual property yields
            // one entry per supported culture key. For example, property Title with alias Label
            // and keys k1 and k2 gives names Title_k1 and Title_k2 with values Label_k1 and
            // Label_k2.
            Semantic.SemanticProperty semanticProperty;
            foreach (var item in entityInfo.GetAllProperties())
            {
                if (item is VALRELIO.Runtime.Metadata.Model.Entity.IPersistentPropertyInfo || item is VALRELIO.Runtime.Metadata.Model.Query.IQueryPropertyInfo)
                {
                    // CreateSemantic receives this variable by value and builds its own object, so
                    // the variable here stays null.
                    semanticProperty = null; //初始化当前属性

                    if (item.IsMultilingual)
                    {
                        //多语言字段时，要重写每个属性

                        VALRELIO.Runtime.Core.SystemInfo systemInfo = VALRELIO.Runtime.Core.SystemInfo.Instance;

                        string[] supportedCultureKeys = systemInfo.SupportedCultureKeys;//文化语言

                        if (supportedCultureKeys.Length > 0)
                        {
                            //含有所设置的语言,处理每种语言的请求
                            for (int i = 0; i < supportedCultureKeys.Length; i++)
                            {
                                string alias = item.Alias == null ? "" : item.Alias.ToString();

                                // With an empty alias, the property name takes its place, so the
                                // value becomes Title_k1 instead of Label_k1.
                                string aliasLang = alias == "" ? item.Name + "_" + supportedCultureKeys[i] : alias + "_" + supportedCultureKeys[i];
                                CreateSemantic(semanticProperty, item, semantic, item.Name + "_" + supportedCultureKeys[i], aliasLang);
                            }

                        }
                        else
                        {
                            //当前的没有多语言设置，还以普通字段的方式处理！
                            CreateSemantic(semanticProperty, item, semantic);
                        }


                    }
                    else
                    {
                        CreateSemantic(semanticProperty, item, semantic);
                    }
                }
            }
        }
        /// <summary>
        /// Builds one semantic property and appends it to semantic. When name is null it defaults
        /// to the property name, and when value is null it defaults to the alias, or the name if
        /// the alias is empty.
        /// </summary>
        private void CreateSemantic(Semantic.SemanticProperty semanticProperty, VALRELIO.Runtime.Metadata.Model.Entity.IPropertyInfo propertyInfo, Semantic semantic, string name = null, string value = null)
        {
            semanticProperty = new Semantic.SemanticProperty();

            if (name == null)
            {
                name = propertyInfo.Name;
            }
            semanticProperty.Name = name;

            //图段判断
            if (propertyInfo.DataType.BasicType == VALRELIO.Runtime.Metadata.Model.BasicDataType.Enum)
            {
                //字段为枚举类型
                string fullName = propertyInfo.DataType.FullTypeName;

                //到元数据里取枚举信息
                VALRELIO.Runtime.Metadata.Model.Enums.IEnumInfo enumInfo = VALRELIO.Runtime.DataObject.MetadataHelper.Instance.GetEnumInfo(fullName);

                // Each enum item maps its Value to Key and its Alias text to Value, keeping the
                // order of enumInfo.Items.
                foreach (var enumItem in enumInfo.Items)
                {
                    semanticProperty.Enums.Add(new Semantic.EnumValue()
                    {
                        Key = enumItem.Value,
                        Value = enumItem.Alias.ToString()
                    });
                }
            }


            if (value == null)
            {
                string alias = propertyInfo.Alias == null ? "" : propertyInfo.Alias.ToString();

                value = alias == "" ? propertyInfo.Name : alias;
            }
            semanticProperty.Value = value;

            semantic.Properties.Add(semanticProperty);

        }
        #endregion


        /// <summary>
        /// Receives the translation errors that GetNameSql catches.
        /// </summary>
        VALRELIO.Runtime.Common.Logging.IGTPLog log = VALRELIO.Runtime.Common.Logging.VALRELIOLogManager.GetLogger(typeof(ReportServiceService));

        /// <summary>
        /// Names the sequence that GetQueryKey draws its shared SqlKey from.
        /// </summary>
        const string RELEASQL_TABLE_NAME = "VALRELIO.Report.Query.T_RELEASE_SQL";

    }
}
