/*
 * Turns report data-set definitions from runtime metadata into two shapes: a Semantic, which is
 * the selected properties with display names, enum lists and generated SQL, and a
 * MetadataPropertyTree, which is a browsable tree of an entity's properties and related entities.
 * The abstract base holds the shared helpers for display text, enum copying and generated column
 * names. Query, entity and child-entity builders each resolve the data set's FullName through the
 * metadata engine. They walk its ';'-separated property list and finish by asking
 * SqlCreatorFactory for the data set's SQL. The builders keep no state between calls, so one
 * instance can serve any number of data sets.
 */
using VALRELIO.Report.Biz.XmlConfig;
using VALRELIO.Runtime.DataObject;
using VALRELIO.Runtime.Metadata.Model;
using VALRELIO.Runtime.Metadata.Model.Entity;
using VALRELIO.Runtime.Metadata.Model.Enums;
using VALRELIO.Runtime.Metadata.Model.Query;
using VALRELIO.Runtime.Core;
using System;
using VALRELIO.Report.Biz.Facade.XmlConfig;
using VALRELIO.Report.Manager.Entities;

namespace VALRELIO.Report.Biz.Facade.MetadataBuilder {
    public abstract class AbstractMetadatPropertyTreeBuilder : IMetadataBuilder {
        public abstract Semantic GetSemantic(VALRELIODataSet dataSet);

        public abstract MetadataPropertyTree GetPropertyTree(string fullName);

        /// <summary>
        /// Prefers the alias text and falls back to Name when that text is null or empty. Every
        /// node text, semantic value and Id in these builders goes through this method.
        /// </summary>
        protected string GetDisplayValue(IMetadataObject obj) {
            string value = obj.Alias.ToString();
            if (!string.IsNullOrEmpty(value)) {
                return value;
            } else {
                return obj.Name;
            }
        }

        /// <summary>
        /// Only enum-typed properties are touched; each enum item becomes one EnumValue, keyed by
        /// the item's Value, with its alias text as the display value. Other types leave the Enums
        /// list unchanged.
        /// </summary>
        protected static void AddEnums(IPropertyInfo property, Semantic.SemanticProperty semanticProperty) {
            if (property.DataType.BasicType == BasicDataType.EnumType) {
                string enumType = property.DataType.FullTypeName;
                IEnumInfo enumItem = MetadataHelper.Instance.GetEnumInfo(enumType);
                foreach (IEnumItemInfo info in enumItem.Items) {
                    semanticProperty.Enums.Add(new Semantic.EnumValue { Key = info.Value, Value = info.Alias.ToString() });
                }
            }
        }

        /// <summary>
        /// Builds the generated column name from the hash of the whole property path, not the bare
        /// property name. For example, a path whose string hash is -1 becomes "root_4294967295"
        /// after the uint cast. A multilingual property then gets "_" plus the default culture key
        /// appended. These names are only as stable as string.GetHashCode on the running runtime.
        /// </summary>
        protected void GetSemanticProperty(string propertyName, IPropertyInfo property, Semantic.SemanticProperty semanticProperty) {
            if (property.IsMultilingual) {
                string cultureKey = SystemInfo.Instance.DefaultCultureKey;
                semanticProperty.Name = "root_" + (uint)propertyName.GetHashCode() + "_" + cultureKey;
                semanticProperty.Value = GetDisplayValue(property);
            } else {
                semanticProperty.Name = "root_" + (uint)propertyName.GetHashCode();
                semanticProperty.Value = GetDisplayValue(property);
            }
        }
    }
    /// <summary>
    /// 查询实体的元数据构建器
    /// </summary>
    internal class QueryMetadataBuilder : AbstractMetadatPropertyTreeBuilder {
        /// <summary>
        /// Unlike the entity builders, query properties keep their own ColumnName as the semantic
        /// name rather than a hashed path. The entity key's display value becomes the semantic Id.
        /// </summary>
        public override Semantic GetSemantic(VALRELIODataSet dataSet) {
            string fullName = dataSet.FullName;
            string[] propertyArr = dataSet.Properties.Split(';');
            Semantic semanticModel = new Semantic();
            semanticModel.SemanticType = DsType.query.Name;
            IQueryEntityInfo entitity = MetadataHelper.GetEngine().TryGetObject<IQueryEntityInfo>(fullName);
            // Validation runs before the entity is dereferenced, so a missing query entity is
            // reported through ThrowHelper rather than failing at EntityKey.
            ThrowHelper.ValidatorQueryEntity(fullName, entitity, GetType());
            semanticModel.Id = GetDisplayValue(entitity.EntityKey.KeyProperty);
            foreach (string propertyName in propertyArr) {
                IPropertyInfo info = entitity[propertyName];
                // Names that resolve to anything other than a query property are skipped silently,
                // so the semantic can hold fewer properties than were listed.
                if (info is IQueryPropertyInfo) {
                    IQueryPropertyInfo queryProperty = info as IQueryPropertyInfo;
                    if (queryProperty == null) {
                        ThrowHelper.ThrowReportException("生成semantic时,查询实体【" + fullName + "】中不存在查询属性【" + propertyName + "】。检查元数据里面的属性是否存在", GetType());
                    }
                    Semantic.SemanticProperty semanticProperty = new Semantic.SemanticProperty();
                    if (queryProperty.IsMultilingual) {
                        string cultureKey = SystemInfo.Instance.DefaultCultureKey;
                        semanticProperty.Name = queryProperty.ColumnName + "_" + cultureKey;
                        semanticProperty.Value = GetDisplayValue(queryProperty);
                    } else {
                        semanticProperty.Name = queryProperty.ColumnName;
                        semanticProperty.Value = GetDisplayValue(queryProperty);
                    }
                    AddEnums(queryProperty, semanticProperty);                    
                    semanticModel.Properties.Add(semanticProperty);
                }
            }
            // SQL generation comes last and takes the data set itself, not the property loop's
            // results.
            ISqlCreator sqlCreator = SqlCreatorFactory.GetSqlCreator(dataSet);
            semanticModel.Sql = sqlCreator.CreateSql();            
            return semanticModel;
        }

        /// <summary>
        /// Lists only visible query properties, each as a flat node; query entities get no
        /// child-entity branches.
        /// </summary>
        public override MetadataPropertyTree GetPropertyTree(string fullName) {
            IQueryEntityInfo queryEntity = MetadataHelper.GetEngine().TryGetObject<IQueryEntityInfo>(fullName);
            MetadataPropertyTree queryTree = new MetadataPropertyTree();
            queryTree.Name = queryEntity.Name;
            queryTree.FullName = queryEntity.FullName;
            queryTree.Text = GetDisplayValue(queryEntity);
            queryTree.Type = DsType.query.Name;
            foreach (IQueryPropertyInfo property in queryEntity.GetAllQueryProperties()) {
                if (property.IsVisible) {                    
                    string text = GetDisplayValue(property);
                    string name = property.Name;
                    MetadataPropertyTree.MetadataPropertyNode node = new MetadataPropertyTree.MetadataPropertyNode(name, text);
                    queryTree.Properties.Add(node);
                }
            }
            return queryTree;
        }
    }
    /// <summary>
    /// 子实体的元数据
    /// </summary>
    internal class ChildEntityMetadataBuilder : AbstractMetadatPropertyTreeBuilder {
        /// <summary>
        /// Child-entity semantics set no Id; apart from that and the missing empty-list check, the
        /// path handling matches EntityMetadataBuilder.GetSemantic.
        /// </summary>
        public override Semantic GetSemantic(VALRELIODataSet dataSet) {
            string fullName = dataSet.FullName;
            string[] propertyArr = dataSet.Properties.Split(';');
            IEntityInfo entity = MetadataHelper.GetEngine().TryGetObject<IEntityInfo>(fullName);
            Semantic semanticModel = new Semantic();
            semanticModel.SemanticType = DsType.childEntity.Name;
            // Each path is dot-separated. Segment 0 is ignored, segment 1 names a property on the
            // entity, and segment 2 is used only when that property is a link. Segments beyond
            // index 2 are ignored.
            foreach (string path in propertyArr) {
                string[] array = path.Split('.');
                if (array.Length < 2) {
                    ThrowHelper.ThrowReportException("生成semantic时,属性集合中的一个属性【" + path + "】有错。检查元数据里面的属性是否存在", GetType());
                }
                string name = array[1];
                IPropertyInfo info = entity[name];
                if (info == null) {
                    ThrowHelper.ThrowReportException("生成semantic时,子实体【" + fullName + "】中不存在属性【" + name + "】。检查元数据里面的属性是否存在", GetType());
                }
                Semantic.SemanticProperty semanticProperty = new Semantic.SemanticProperty();
                // A property that is neither persistent nor a link is still added, but only
                // AddEnums acts on it, so its Name and Value are not set here.
                if (info is IPersistentPropertyInfo) {
                    GetSemanticProperty(path, info, semanticProperty);
                } else if (info is ILinkPropertyInfo) {
                    ILinkPropertyInfo linkProperty = (ILinkPropertyInfo)info;
                    IPersistentEntityInfo destEntity = linkProperty.OppositeEntity;
                    // A link path needs a third segment.
                    if (array.Length < 3) {
                        ThrowHelper.ThrowReportException("生成semantic时,属性集合中的一个属性【" + path + "】有错。检查元数据里面的属性是否存在", GetType());
                    }
                    // For a path like "X.Customer.Name", "Customer" is the link and "Name" is
                    // looked up on the link's OppositeEntity.
                    name = array[2];
                    info = destEntity[name];
                    if (info == null) {
                        ThrowHelper.ThrowReportException("生成semantic时,子实体【" + ((IRootMetadataObject)destEntity).FullName + "】中不存在属性【" + name + "】。检查元数据里面的属性是否存在", GetType());
                    }
                    if (info is IPersistentPropertyInfo) {
                        // Same hashed-path naming as GetSemanticProperty, built inline because the
                        // display value differs.
                        semanticProperty.Name = "root_" + (uint)path.GetHashCode() + (info.IsMultilingual ? "_" + SystemInfo.Instance.DefaultCultureKey : "");
                        // The value joins the two display texts, e.g. "Customer_Name" when neither
                        // has an alias.
                        semanticProperty.Value = GetDisplayValue(linkProperty) + "_" + GetDisplayValue(info);
                    }
                }
                // By this point info may be the link's target property, so enums come from the
                // property actually displayed.
                AddEnums(info, semanticProperty);
                semanticModel.Properties.Add(semanticProperty);
            }
            ISqlCreator sqlCreator = SqlCreatorFactory.GetSqlCreator(dataSet);
            semanticModel.Sql = sqlCreator.CreateSql();
            return semanticModel;
        }

        /// <summary>
        /// Child-entity trees are built only as branches of an entity tree, through
        /// EntityMetadataBuilder.Entity2Node.
        /// </summary>
        public override MetadataPropertyTree GetPropertyTree(string fullName) {
            throw new NotSupportedException();
        }
    }
    /// <summary>
    /// 实体类的元数据
    /// </summary>
    internal class EntityMetadataBuilder : AbstractMetadatPropertyTreeBuilder {
        public override Semantic GetSemantic(VALRELIODataSet dataSet) {
            string fullName = dataSet.FullName;
            string[] propertyArr = dataSet.Properties.Split(';');
            IEntityInfo entity = MetadataHelper.GetEngine().TryGetObject<IEntityInfo>(fullName);
            Semantic semanticModel = new Semantic();
            semanticModel.SemanticType = DsType.entity.Name;
            // The Id is read before the property list is checked, so a bad entity name fails here
            // first.
            semanticModel.Id = GetDisplayValue(entity.EntityKey.KeyProperty);
            if (propertyArr == null || propertyArr.Length == 0) {
                ThrowHelper.ThrowReportException("生成semantic时,属性集合propertyArr为null或者长度为0。检查设计器端选择的属性列表是否正确", GetType());
            }
            // Paths follow the same segment rules as the child-entity builder: segment 1 on this
            // entity, and segment 2 on a link's opposite entity.
            foreach (string path in propertyArr) {
                string[] array = path.Split('.');
                if (array == null || array.Length < 2) {
                    ThrowHelper.ThrowReportException("生成semantic时,属性集合中的一个属性【" + path + "】有错。检查元数据里面的属性是否存在", GetType());
                }
                string name = array[1];
                IPropertyInfo info = entity[name];
                if (info == null) {
                    ThrowHelper.ThrowReportException("生成semantic时,实体【" + fullName + "】中不存在属性【" + name + "】。检查元数据里面的属性是否存在", GetType());
                }
                Semantic.SemanticProperty semanticProperty = new Semantic.SemanticProperty();
                if (info is IPersistentPropertyInfo) {
                    GetSemanticProperty(path, info, semanticProperty);
                } else if (info is ILinkPropertyInfo) {
                    ILinkPropertyInfo linkProperty = (ILinkPropertyInfo)info;
                    IPersistentEntityInfo destEntity = linkProperty.OppositeEntity;
                    if (array.Length < 3) {
                        ThrowHelper.ThrowReportException("生成semantic时,属性集合中的一个属性【" + path + "】有错。检查元数据里面的属性是否存在", GetType());
                    }
                    name = array[2];
                    info = destEntity[name];
                    if (info == null) {
                        ThrowHelper.ThrowReportException("生成semantic时,子实体【" + ((IRootMetadataObject)destEntity).FullName + "】中不存在属性【" + name + "】。检查元数据里面的属性是否存在", GetType());
                    }
                    if (info is IPersistentPropertyInfo) {
                        semanticProperty.Name = "root_" + (uint)path.GetHashCode() + (info.IsMultilingual ? "_" + SystemInfo.Instance.DefaultCultureKey : "");
                        semanticProperty.Value = GetDisplayValue(linkProperty) + "_" + GetDisplayValue(info);
                    }
                }
                AddEnums(info, semanticProperty);
                semanticModel.Properties.Add(semanticProperty);                
            }
            ISqlCreator sqlCreator = SqlCreatorFactory.GetSqlCreator(dataSet);
            semanticModel.Sql = sqlCreator.CreateSql();
            return semanticModel;
        }

        /// <summary>
        /// Persistent properties become leaf nodes of the root tree. Non-abstract link properties
        /// become child trees, and the relation kind and composition decide whether a branch is
        /// typed entity or childEntity.
        /// </summary>
        public override MetadataPropertyTree GetPropertyTree(string fullName) {
            IPersistentEntityInfo entity = MetadataHelper.GetEngine().TryGetObject<IPersistentEntityInfo>(fullName);
            MetadataPropertyTree entityPropertyTree = Entity2PropertyTree(entity);
            foreach (IPropertyInfo property in entity.GetAllProperties()) {
                //持久属性
                if (property is IPersistentPropertyInfo) {
                    MetadataPropertyTree.MetadataPropertyNode node = Property2PropertyNode(property);
                    entityPropertyTree.Properties.Add(node);
                } else if (property is ILinkPropertyInfo) {
                    ILinkPropertyInfo propertyInfo = (ILinkPropertyInfo)property;
                    if (!propertyInfo.IsAbstracted) {//不能是抽象属性
                        IRelationInfo r = propertyInfo.Relation;
                        if (propertyInfo.IsCompose) {
                            // Composed links pass unless they are one-to-many without being a
                            // collection. Of those, only one-to-one (entity) and one-to-many
                            // (childEntity) relations produce a branch; any other relation type is
                            // dropped.
                            if (r.RelationType != RelationType.OneToMany || propertyInfo.IsCollection) {
                                if (r.RelationType == RelationType.OneToOne) {//关联字段
                                    Entity2Node(entityPropertyTree, propertyInfo, r
                                        , DsType.entity.Name, true);
                                } else if (r.RelationType == RelationType.OneToMany) {//子实体
                                    Entity2Node(entityPropertyTree, propertyInfo, r
                                        , DsType.childEntity.Name, true);
                                }
                            }
                        }
                        else {
                            // Non-composed links branch on IsCollection alone and pass isCompose
                            // false, so their branches list persistent properties only.
                            if (!propertyInfo.IsCollection) {
                                Entity2Node(entityPropertyTree, propertyInfo, r
                                    , DsType.entity.Name, false);
                            } else {
                                Entity2Node(entityPropertyTree, propertyInfo, r
                                    , DsType.childEntity.Name, false);
                            }
                        }
                    }
                }
            }
            return entityPropertyTree;
        }
        private MetadataPropertyTree.MetadataPropertyNode Property2PropertyNode(IPropertyInfo propertyInfo) {
            string text = GetDisplayValue(propertyInfo);
            string name = propertyInfo.Name;
            MetadataPropertyTree.MetadataPropertyNode node = new MetadataPropertyTree.MetadataPropertyNode(name, text);
            return node;
        }
        /// <summary>
        /// With no type given the tree is typed as an entity. When a linking property is passed,
        /// its display text labels the branch instead of the target entity's own name.
        /// </summary>
        private MetadataPropertyTree Entity2PropertyTree(IPersistentEntityInfo entity,
            string type = null, string propertyName = null, IPropertyInfo property = null) {
            MetadataPropertyTree entityTree = new MetadataPropertyTree();
            entityTree.Name = entity.Name;
            entityTree.FullName = entity.FullName;
            if (property == null) {
                entityTree.Text = GetDisplayValue(entity);
            } else {
                entityTree.Text = GetDisplayValue(property);
            }
            entityTree.Type = type == null ? DsType.entity.Name : type;
            entityTree.PropertyName = propertyName;
            return entityTree;
        }

        /// <summary>
        /// Adds one child tree for the relation's destination entity and fills it with persistent
        /// property nodes. Recursion happens only when isCompose is true and always passes false. A
        /// composed branch can therefore nest at most one more level, through its non-composed,
        /// non-collection links.
        /// </summary>
        private void Entity2Node(MetadataPropertyTree entityTree, IPropertyInfo lp, IRelationInfo r,
            string entityName, bool isCompose) {
            IPersistentEntityInfo entity = r.DestinationEntity;
            MetadataPropertyTree childTree = Entity2PropertyTree(entity, entityName, lp.Name, lp);
            entityTree.ChildEntities.Add(childTree);
            foreach (IPropertyInfo property in entity.GetAllProperties()) {
                if (property is IPersistentPropertyInfo) {
                    MetadataPropertyTree.MetadataPropertyNode node = Property2PropertyNode(property);
                    childTree.Properties.Add(node);
                } else if (property is ILinkPropertyInfo) {
                    if (isCompose) {//只递归聚合属性
                        ILinkPropertyInfo propertyInfo = (ILinkPropertyInfo)property;
                        if (!propertyInfo.IsAbstracted) {//不能是抽象属性
                            IRelationInfo childR = propertyInfo.Relation;
                            if (!propertyInfo.IsCompose) {
                                if (!propertyInfo.IsCollection) {
                                    Entity2Node(childTree, propertyInfo, childR
                                        , DsType.entity.Name, false);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
