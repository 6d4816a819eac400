// Platform stand-in (part 12 of shared/design.md): permissions, a plain stand-in that grants all
// and adds no condition.
using System;
using VALRELIO.Runtime.Biz.Query;

namespace VALRELIO.Auth.Permission.Caching
{
    public class OperationAuthKey
    {
        public string BizComponentName { get; set; }
        public string OperationName { get; set; }
        public string MetadataName { get; set; }
    }

    public class AuthItem
    {
        public OperationAuthKey Key { get; set; }
    }

    public static class PermissionCache
    {
        public static AuthItem GetAuthItem(OperationAuthKey key) { return new AuthItem { Key = key }; }
    }
}

namespace VALRELIO.Auth.Permission
{
    public class AuthCodeScope : IDisposable
    {
        public AuthCodeScope(Caching.AuthItem item) { }
        public void Dispose() { }
    }

    public static class PermissionUtils
    {
        public static void AppendPermissionConditionForRead(string metadataName, Criteria criteria) { }

        /// <summary>Grants all: the platform throws here when the signed-in user may not run the operation.</summary>
        public static void CheckPermission(string metadataName, string operationName) { }
    }
}
