using System;
using VALRELIO.Report;
using VALRELIO.Report.Manager;
using VALRELIO.Report.Manager.Entities;
using VALRELIO.Report.Biz.Facade.MetadataBuilder;
using VALRELIO.Runtime.Metadata;
using VALRELIO.Report.Biz.XmlConfig;
using VALRELIO.Runtime.Metadata.Model.Entity;
using VALRELIO.Runtime.Metadata.Model.Query;
using VALRELIO.Runtime.Metadata.Model;
using VALRELIO.Runtime.DataObject;
using VALRELIO.Runtime.Common;

namespace VALRELIO.Report.Biz.Facade {
    /// <summary>
    /// 源数据结构构建器
    /// </summary>
    public class MetadataBuilderFactory {
        /// <summary>
        /// Maps a data-set type to its builder. Sql and statement share NamedSqlMetadataBuilder,
        /// and custom deliberately yields null, so callers must handle a null builder.
        /// </summary>
        public static IMetadataBuilder GetMetadataBuilder(DsType dsType) {
            if (dsType.Equals(DsType.query)) {
                return new QueryMetadataBuilder();
            } else if (dsType.Equals(DsType.entity)) {
                return new EntityMetadataBuilder();
            } else if (dsType.Equals(DsType.childEntity)) {
                return new ChildEntityMetadataBuilder();
            } else if (dsType.Equals(DsType.sql) || dsType.Equals(DsType.statement)) {
                return new NamedSqlMetadataBuilder();
            } else if (dsType.Equals(DsType.custom)) {
                return null;
            }
            // Unlisted types go to ThrowHelper; the following return is reached only if that
            // helper returns without throwing.
            ThrowHelper.ThrowReportTypeIsUndefine(dsType, typeof(MetadataBuilderFactory));
            return null;
        }
    }
}
