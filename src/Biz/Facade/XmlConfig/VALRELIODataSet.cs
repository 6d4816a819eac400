/*
 * Describes one report data set: ids, name, type, the metadata full name it reads and, for child
 * sets, the parent's full name. Properties is a ';'-separated list of selected properties.
 */
namespace VALRELIO.Report.Biz.Facade.XmlConfig
{
    /// <summary>
    /// 报表数据集。
    /// </summary>
    public class VALRELIODataSet
    {
        public string DsId { get; set; }

        public string DsPId { get; set; }

        public string DsName { get; set; }

        public string DsType { get; set; }

        public string FullName { get; set; }

        public string PFullName { get; set; }

        public string Properties { get; set; }

        public string CacheKey { get; set; }

        public override string ToString()
        {
            return base.ToString();
        }
    }
}
