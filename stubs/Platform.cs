// Platform stand-in (parts 9, 10 and 11 of shared/design.md): users and departments, the module
// tree, portal pages and AccessGate, over the platform's own tables in the same SQLite file.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VALRELIO.Runtime.Biz.Query;
using VALRELIO.Runtime.Biz.Service;
using VALRELIO.Runtime.Core.Loaders;
using VALRELIO.Runtime.DataObject.Entity;
using VALRELIO.Runtime.DataObject.Extensions;

namespace VALRELIO.Org.Entities
{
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

        public IList<ModuleTree> QueryModuleTreeByFilter(string fullCode, int level, string name, string nodeType)
        {
            throw new NotImplementedException(Pending.Store);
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
        public bool IsExistPage(string pageCode) { throw new NotImplementedException(Pending.Store); }
        public bool RegisterPage(IList<PageInfo> pages) { throw new NotImplementedException(Pending.Store); }
        public bool UnRegisterPage(string[] pageCodes) { throw new NotImplementedException(Pending.Store); }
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

        public List<IpPort> GetWellKnownServiceAddr(WellKnownService service, NetType netType)
        {
            throw new NotImplementedException(Pending.Store);
        }
    }
}
