/*
 * Holds the report service's error codes as static strings, passed as the errorCode argument of
 * VALRELIOReportServiceException. Most pair a six-digit number with a symbolic name after '$'.
 */
namespace VALRELIO.Report.Exceptions
{
    public static class ReportServiceErrorCode
    {
        /// <summary>
        /// Each number appears once in this class, so a code identifies one failure kind.
        /// </summary>
        public static string CREATE_OBJECT_ERROR_BY_TYPENAME = "000001$CREATE_OBJECT_ERROR_BY_TYPENAME";
        public static string NOT_FOUND_DATASET_TYPE = "000005$NOT_FOUND_DATASET_TYPE";
        public static string NOT_FOUND_DS_BY_ID = "000018$NOT_FOUND_DS_BY_ID";
        public static string NOT_FOUND_NAMEDSQL = "000004$NOT_FOUND_NAMEDSQL_BY_FULLNAME";
        public static string NOT_FOUND_QUERYENTITY = "000003$NOT_FOUND_QUERYENTITY_BY_FULLNAME";
        public static string NOT_FOUND_REPORTINFO_BY_ID = "000006$NOT_FOUND_REPORTINFO_BY_ID";
        public static string NOT_FOUND_STATEMENT = "000015$NOT_FOUND_STATEMENT";
        public static string NOT_FOUND_TYPE = "000002$NOT_FOUND_TYPE_BY_FULLNAME";
        public static string PAGECODE_IS_EXIST = "000011$PAGECODE_IS_EXIST";
        public static string PANE_QUERYTYPE_IS_NULL = "000012$PANE_QUERYTYPE_IS_NULL";
        /// <summary>
        /// This code and REPORT_PRINT_ARG_ERROR carry only the number, with no '$' name part.
        /// </summary>
        public static string QUERY_REPORT_PRINT_ERROR = "000021";
        public static string QUERY_REPORT_TYPE_ERROR = "000017$QUERY_REPORT_TYPE_ERROR";
        public static string QUERYPLAN_WITH_REPORT_IS_ERROR = "000007$QUERYPLAN_WITH_REPORT_IS_ERROR";
        public static string REPORT_GENERIC = "000100$GENERIC";
        public static string REPORT_PRINT_ARG_ERROR = "000022";
        public static string REPORT_SERVER_ADDRESS_NOT_EXIST = "000013$REPORT_SERVER_ADDRESS_NOT_EXIST";
        public static string REPORTPANE_NOT_EXIST_BY_REPORTID = "000008$REPORTPANE_NOT_EXIST_BY_REPORTID";
        public static string REQUEST_REPORT_WEB_IS_FAILE = "000009$REQUEST_REPORT_WEB_IS_FAILE";
        public static string RESOLVE_RAQ_IS_FAILE = "000010$RESOLVE_RAQ_IS_FAILE";
        public static string SET_REPORT_ENABLE_ERROR = "000019$SET_REPORT_ENABLE_ERROR";
        public static string ELETE_REPORT_ERROR = "000020$ELETE_REPORT_ERROR";
        public static string SYSTEMREPORT_CAN_NOT_DELETE = "000016$SYSTEMREPORT_CAN_NOT_DELETE";
        public static string TOMCAT_IS_NOT_START = "000014$TOMCAT_IS_NOT_START";
    }
}
