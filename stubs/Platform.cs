// Platform stand-in (parts 9, 10 and 11 of shared/design.md): users and departments, the module
// tree, portal pages and AccessGate, over the platform's own tables in the same SQLite file.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using VALRELIO.Runtime.Biz.Query;
using VALRELIO.Runtime.Biz.Service;
using VALRELIO.Runtime.Core.Loaders;
using VALRELIO.Runtime.DataObject.Entity;
using VALRELIO.Runtime.DataObject.Extensions;

namespace VALRELIO.Org.Entities
{
    /// <summary>
    /// User, Dept and ModuleTree keep each property as a named value of the base entity through its
    /// Get and Set helpers. QueryModuleTreeByFilter loads every ModuleTree row, filtered on
    /// NodeType when one is given, then filters in memory by FullCode prefix, depth and name
    /// substring and sorts ordinally by FullCode. For example, fullCode "A" gives the prefix "A."
    /// and a depth of 1, so level 1 keeps "A.B" (2 − 1 = 1) but drops "A.B.C" (3 − 1 = 2).
    /// PageService runs its PortalPage inserts, and its deletes, each within one
    /// EntityStore.InTransaction call. UnRegisterPage is true only when every code deleted a row.
    /// AccessGateServiceProvider always reports Intranet and builds the report address from the
    /// ReportServerAddress setting, giving an empty list when that setting is empty.
    /// </summary>
    [Serializable]
    [Business("VALRELIO.Org.User")]
    public class User : BaseEntity
    {
        public User() : base("VALRELIO.Org.User") { }
        protected User(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public long UserId { get { return this.GetLong("UserId"); } set { this.SetLong("UserId", value); } }
        public string Name { get { return this.GetString("Name"); } set { this.SetString("Name", value); } }
        public Dept Dept { get { return (Dept)this.GetEntity("Dept"); } set { this.SetEntity("Dept", value); } }
    }

    [Serializable]
    [Business("VALRELIO.Org.Dept")]
    public class Dept : BaseEntity
    {
        public Dept() : base("VALRELIO.Org.Dept") { }
        protected Dept(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public long DeptId { get { return this.GetLong("DeptId"); } set { this.SetLong("DeptId", value); } }
        public string Name { get { return this.GetString("Name"); } set { this.SetString("Name", value); } }
    }
}

namespace VALRELIO.Org.Services
{
    using VALRELIO.Org.Entities;

    public interface IUserService : IBaseEntityService<long, User> { }

    [Business("VALRELIO.Org.User")]
    public class UserService : BaseEntityService<long, User>, IUserService
    {
        protected UserService() : base("VALRELIO.Org.User") { }
    }
}

namespace VALRELIO.Services.Common.Entities
{
    /// <summary>A node of the platform's module tree; NodeType tells its kind ("report" for report folders).</summary>
    [Serializable]
    [Business("VALRELIO.Services.Common.ModuleTree")]
    public class ModuleTree : BaseEntity
    {
        public ModuleTree() : base("VALRELIO.Services.Common.ModuleTree") { }
        protected ModuleTree(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public long ID { get { return this.GetLong("ID"); } set { this.SetLong("ID", value); } }
        public long PID { get { return this.GetLong("PID"); } set { this.SetLong("PID", value); } }
        public string Name { get { return this.GetString("Name"); } set { this.SetString("Name", value); } }
        public string FullCode { get { return this.GetString("FullCode"); } set { this.SetString("FullCode", value); } }
        public string NodeType { get { return this.GetString("NodeType"); } set { this.SetString("NodeType", value); } }
        public bool IsLeaf { get { return this.GetBoolean("IsLeaf"); } set { this.SetBoolean("IsLeaf", value); } }
        public int Status { get { return this.GetInteger("Status"); } set { this.SetInteger("Status", value); } }
    }
}

namespace VALRELIO.Services.Common.Services
{
    using VALRELIO.Services.Common.Entities;

    public interface IModuleTreeService : IBaseEntityService<long, ModuleTree>
    {
        /// <summary>The nodes under fullCode of the given kind; level -1 means all levels.</summary>
        IList<ModuleTree> QueryModuleTreeByFilter(string fullCode, int level, string name, string nodeType);
    }

    [Business("VALRELIO.Services.Common.ModuleTree")]
    public class ModuleTreeService : BaseEntityService<long, ModuleTree>, IModuleTreeService
    {
        protected ModuleTreeService() : base("VALRELIO.Services.Common.ModuleTree") { }

        /// <summary>The nodes below fullCode (all nodes for none) whose kind is nodeType (any for null), down
        /// to level levels below it (-1: all levels), whose name holds name (any for null); by FullCode.</summary>
        public IList<ModuleTree> QueryModuleTreeByFilter(string fullCode, int level, string name, string nodeType)
        {
            string prefix = string.IsNullOrEmpty(fullCode) ? "" : fullCode + ".";
            int depth = prefix.Split('.').Length - 1;
            var filter = nodeType == null ? null : Filter.Equal("NodeType", nodeType);
            var nodes = EntityStore.Run(c => (List<ModuleTree>)EntityStore.View(c, typeof(ModuleTree), filter, 0, 0, new List<ModuleTree>()));
            return nodes.Where(n => n.FullCode != null && n.FullCode.StartsWith(prefix, StringComparison.Ordinal)
                    && (level < 0 || n.FullCode.Split('.').Length - depth <= level) && (string.IsNullOrEmpty(name) || (n.Name ?? "").Contains(name)))
                .OrderBy(n => n.FullCode, StringComparer.Ordinal).ToList();
        }
    }
}

namespace VALRELIO.Portal.Service
{
    using VALRELIO.Runtime.Metadata.Model;

    public class PageInfo
    {
        public string PageCode { get; set; }
        public string Url { get; set; }
        public string BizFullCode { get; set; }
        public IMultilingualField PageName { get; set; }
        public IMultilingualField PageDescription { get; set; }
    }

    public interface IPageService
    {
        bool IsExistPage(string pageCode);
        bool RegisterPage(IList<PageInfo> pages);
        bool UnRegisterPage(string[] pageCodes);
    }

    /// <summary>Portal pages in the platform's PortalPage table.</summary>
    public class PageService : IPageService
    {
        public bool IsExistPage(string pageCode)
        {
            return EntityStore.Run(c => Convert.ToInt64(EntityStore.Scalar(c, "SELECT COUNT(*) FROM PortalPage WHERE PageCode = @p0", pageCode)) > 0);
        }

        /// <summary>Adds the pages; a page code already registered fails the whole call.</summary>
        public bool RegisterPage(IList<PageInfo> pages)
        {
            return EntityStore.InTransaction(c =>
            {
                foreach (var page in pages)
                    EntityStore.Execute(c, "INSERT INTO PortalPage (PageCode, Url, BizFullCode, PageName, PageDescription) VALUES (@p0, @p1, @p2, @p3, @p4)",
                        page.PageCode, page.Url, page.BizFullCode, Text(page.PageName), Text(page.PageDescription));
                return true;
            });
        }

        /// <summary>Removes the pages; true when every one of them was there.</summary>
        public bool UnRegisterPage(string[] pageCodes)
        {
            return EntityStore.InTransaction(c => pageCodes.Count(code => EntityStore.Execute(c, "DELETE FROM PortalPage WHERE PageCode = @p0", code) > 0) == pageCodes.Length);
        }

        private static string Text(IMultilingualField field) { return field == null ? null : field.ToString(); }
    }

    public static class PortalServiceFactory
    {
        public static T GetService<T>() where T : class { return ServiceFactory.GetService<T>(); }
    }
}

namespace VALRELIO.Services.AccessGate.Api
{
    public enum WellKnownService { VALRELIOReport }

    public enum NetType { Intranet, Internet }

    public class IpPort
    {
        public Uri AbsoluteUri { get; set; }
    }

    /// <summary>Answers a well-known service's address from the ReportServerAddress setting.</summary>
    public class AccessGateServiceProvider
    {
        public static readonly AccessGateServiceProvider Instance = new AccessGateServiceProvider();

        public NetType CurrentNetType { get { return NetType.Intranet; } }

        /// <summary>The report server's address from the ReportServerAddress setting; none when it is empty.</summary>
        public List<IpPort> GetWellKnownServiceAddr(WellKnownService service, NetType netType)
        {
            string address = VALRELIO.Runtime.Config.VALRELIOConfigurationManager.Get("ReportServerAddress");
            var addresses = new List<IpPort>();
            if (service == WellKnownService.VALRELIOReport && !string.IsNullOrEmpty(address)) addresses.Add(new IpPort { AbsoluteUri = new Uri(address) });
            return addresses;
        }
    }
}
