// Platform stand-in: namespaces that src/ names in a using but takes nothing from; each holds an
// internal marker only, since a namespace without a type is not seen from another assembly.
namespace VALRELIO.Org.Biz { internal static class NamespaceMarker { } }
namespace VALRELIO.Runtime.Biz { internal static class NamespaceMarker { } }
namespace VALRELIO.Runtime.Biz.Extension { internal static class NamespaceMarker { } }
namespace VALRELIO.Runtime.Biz.Forms { internal static class NamespaceMarker { } }
namespace VALRELIO.Runtime.Biz.Forms.DataInfo { internal static class NamespaceMarker { } }
namespace VALRELIO.Runtime.Biz.Forms.QueryInfoOption { internal static class NamespaceMarker { } }
namespace VALRELIO.Runtime.Biz.Storage { internal static class NamespaceMarker { } }
namespace VALRELIO.Runtime.Core.Metadata { internal static class NamespaceMarker { } }
namespace VALRELIO.Runtime.DataObject.Serialization { internal static class NamespaceMarker { } }
namespace VALRELIO.Runtime.DataService.Persistence { internal static class NamespaceMarker { } }
namespace VALRELIO.Runtime.Exceptions { internal static class NamespaceMarker { } }
namespace VALRELIO.Runtime.GSql { internal static class NamespaceMarker { } }
namespace VALRELIO.Runtime.Metadata { internal static class NamespaceMarker { } }
namespace VALRELIO.Runtime.Metadata.Common { internal static class NamespaceMarker { } }
namespace VALRELIO.Runtime.Metadata.DataType { internal static class NamespaceMarker { } }
namespace VALRELIO.Runtime.Serialization { internal static class NamespaceMarker { } }
namespace VALRELIO.Runtime.UI.ExtJS.Elements.Treeview { internal static class NamespaceMarker { } }
namespace VALRELIO.Runtime.WebUI { internal static class NamespaceMarker { } }
namespace VALRELIO.Services.Common.Entity { internal static class NamespaceMarker { } }
