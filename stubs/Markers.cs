// Platform stand-in (part 1 of shared/design.md): the loader's marker attributes. The real
// platform reads them when it loads a module; here they only carry their values.
using System;

namespace VALRELIO.Runtime.Core.Loaders
{
    public static class MetadataRuntimeType
    {
        public const string ControllerType = "ControllerType";
        public const string Content = "Content";
        public const string Generated = "Generated";
        public const string Generate = "Generate";
        public const string UpgradeableGenerated = "UpgradeableGenerated";
        public const string ServiceType = "ServiceType";
        public const string Java = "Java";
        public const string BusinessEntityType = "BusinessEntityType";
        public const string Enum = "VALRELIO.Runtime.Enum";
        public const string Template = "Template";
        public const string DataObject = "DataObject";
        public const string ENTITY = "VALRELIO.Runtime.Entity";
        public const string ENUM = Enum;
        public const string SERVICE = "VALRELIO.Runtime.Service";
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class GeneratedAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class VersionAttribute : Attribute
    {
        public VersionAttribute() { }
        public VersionAttribute(string version) { Value = version; }
        public string Value { get; set; }
        public string Version { get { return Value; } set { Value = value; } }
    }

    /// <summary>Names the metadata a class or interface belongs to; Name and MetadataName are one value.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false)]
    public class BusinessAttribute : Attribute
    {
        public BusinessAttribute() { }
        public BusinessAttribute(string metadataName) { MetadataName = metadataName; }
        public BusinessAttribute(string metadataName, string metadataType) { MetadataName = metadataName; MetadataType = metadataType; }
        public string MetadataName { get; set; }
        public string Name { get { return MetadataName; } set { MetadataName = value; } }
        public string MetadataType { get; set; }
    }

    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class, AllowMultiple = false)]
    public class ServiceAnnotationAttribute : Attribute
    {
        public string Name { get; set; }
    }

    public enum TransactionType { NoTransaction, RequiredTransaction, RequiresNew }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionType type) { Type = type; }
        public TransactionType Type { get; private set; }
    }
}
