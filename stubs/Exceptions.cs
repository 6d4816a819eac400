// Platform stand-in (part 8 of shared/design.md): business exceptions carry a prefix, an error code
// and parameters, and build their message from them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALRELIO.Runtime.Common
{
    [Serializable]
    public class VALRELIOBizException : Exception
    {
        private readonly string prefix;

        public VALRELIOBizException(string errorCode, object[] parameters) : this(null, null, errorCode, (object)parameters) { }

        public VALRELIOBizException(Exception innerException, string errorCode, object[] parameters) : this(innerException, null, errorCode, (object)parameters) { }

        /// <summary>parameter: one value, or an object[] of them.</summary>
        public VALRELIOBizException(Exception innerException, string prefix, string errorCode, object parameter) : base(errorCode, innerException)
        {
            this.prefix = prefix;
            ErrorCode = errorCode;
            Parameters = parameter == null ? new object[0] : parameter as object[] ?? new[] { parameter };
        }

        public string ErrorCode { get; private set; }
        public object[] Parameters { get; private set; }
        public virtual string AssemblyName { get; set; }
        public virtual string ResourceName { get; set; }
        protected virtual string ErrorCodePrefix { get { return prefix; } }

        public override string Message
        {
            get
            {
                string text = (ErrorCodePrefix == null ? "" : ErrorCodePrefix + ":") + ErrorCode;
                return Parameters.Length == 0 ? text : text + " [" + string.Join(", ", Parameters.Select(p => Convert.ToString(p))) + "]";
            }
        }
    }

    /// <summary>Gathers the exceptions of a batch; its message lists theirs.</summary>
    [Serializable]
    public class VALRELIOBatchException : VALRELIOBizException
    {
        private readonly List<VALRELIOBizException> exceptions = new List<VALRELIOBizException>();

        public VALRELIOBatchException(Exception innerException, string prefix, string errorCode, object parameter)
            : base(innerException, prefix, errorCode, parameter) { }

        public IList<VALRELIOBizException> Exceptions { get { return exceptions; } }
        public void AddException(VALRELIOBizException e) { exceptions.Add(e); }
        public bool HasException() { return exceptions.Count > 0; }

        public override string Message
        {
            get { return base.Message + (exceptions.Count == 0 ? "" : ": " + string.Join("; ", exceptions.Select(e => e.Message))); }
        }
    }

    public static class RuntimeResolver
    {
        public static string CreateQualifiedName(Type type) { return type.FullName + ", " + type.Assembly.GetName().Name; }
    }
}
