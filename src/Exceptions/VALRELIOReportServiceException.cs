/*
 * Defines the report service's business exception, which passes an error code and optional format
 * parameters to VALRELIOBizException and supplies the report prefix and resource names.
 */
namespace VALRELIO.Report.Exceptions
{
    using VALRELIO.Report.Exceptions;
    using VALRELIO.Runtime.Common;
    using System;

    [Serializable]
    public class VALRELIOReportServiceException : VALRELIOBizException
    {
        /// <summary>
        /// Static, so setting AssemblyName on any instance changes it for every instance of this
        /// exception.
        /// </summary>
        private static string _assemblyName = "VALRELIO.Report.Resource";
        public static string _resourceName = "ReportExceptionResource";
        /// <summary>
        /// Same text as the ErrorCodePrefix override below; changing one does not change the other.
        /// </summary>
        public const string PREFIX = "REPORT";

        public VALRELIOReportServiceException(string errorCode) : base(errorCode, null)
        {
        }

        /// <summary>
        /// The parameters go to the base with the error code, to be paired with that code's
        /// message.
        /// </summary>
        public VALRELIOReportServiceException(string errorCode, params object[] parameters) : base(errorCode, parameters)
        {
        }

        public VALRELIOReportServiceException(Exception innerException, string errorCode) : base(innerException, errorCode, null)
        {
        }

        public VALRELIOReportServiceException(Exception innerException, string errorCode, params object[] parameters) : base(innerException, errorCode, parameters)
        {
        }

        public override string AssemblyName
        {
            get
            {
                return _assemblyName;
            }
            set
            {
                _assemblyName = value;
            }
        }

        protected override string ErrorCodePrefix
        {
            get
            {
                return "REPORT";
            }
        }

        /// <summary>
        /// Like AssemblyName, the setter writes a shared static field rather than per-instance
        /// state.
        /// </summary>
        public override string ResourceName
        {
            get
            {
                return _resourceName;
            }
            set
            {
                _resourceName = value;
            }
        }
    }
}
