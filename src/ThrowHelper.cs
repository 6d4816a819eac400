/*
 * Centralizes failure handling for the report services. Most helpers fetch a logger for the
 * caller-supplied Type, write an error or exception entry, then throw a
 * VALRELIOReportServiceException that carries a ReportServiceErrorCode and the offending values as
 * message arguments. The two Validator methods throw only when their looked-up object is null, so
 * a caller can call one right after a lookup and continue on the non-null path. Every other helper
 * throws on every call. Because they return void, C# flow analysis cannot see that, so a caller
 * may still need a return or throw after the call.
 */
using System;
using VALRELIO.Report.Exceptions;
using VALRELIO.Runtime.Common;
using VALRELIO.Runtime.Common.Logging;
using VALRELIO.Runtime.Metadata.Model.NamedSql;
using VALRELIO.Runtime.Metadata.Model.Query;
using VALRELIO.Services.Common.Entity;

namespace VALRELIO.Report
{
    using Manager.Entities;

    /// <summary>
    /// Each helper takes the values that identify the failure, such as a name, id or dsType, and
    /// passes them to the exception so the error code's message can show them.
    /// </summary>
    internal static class ThrowHelper
    {
        /// <summary>
        /// 检查查询实体信是否存在，如果不存在则抛出类型未定义的异常。
        /// </summary>
        /// <param name="fullName"></param>
        /// <param name="queryEntityInfo"></param>
        /// <param name="t"></param>
        internal static void ValidatorQueryEntity(string fullName, IQueryEntityInfo queryEntityInfo, Type t)
        {
            // Null is the only failing case; any non-null entity passes silently, and fullName is
            // used just for the log text and the exception argument.
            if (queryEntityInfo == null)
            {
                IGTPLog log = VALRELIOLogManager.GetLogger(t);
                // The message is built through the callback m, with fullName filled into the {0}
                // slot of the format text.
                log.WriteSystemLog(LogLevel.Error, m=>m("没有找到相应的查询实体sql: [{0}]",fullName));

                // NOT_FOUND_QUERYENTITY with fullName lets the caller see which query name failed
                // to resolve.
                throw new VALRELIOReportServiceException(ReportServiceErrorCode.NOT_FOUND_QUERYENTITY, fullName);
            }
        }

        /// <summary>
        /// 检查命名sql信息是否存在，如果不存在则抛出类型未定义的异常。
        /// </summary>
        /// <param name="sqlName"></param>
        /// <param name="namedSqlInfo"></param>
        /// <param name="t"></param>
        internal static void ValidatorNamedSql(string sqlName, INamedSqlInfo namedSqlInfo, Type t)
        {
            // Mirrors ValidatorQueryEntity for named sql: null throws NOT_FOUND_NAMEDSQL, anything
            // else returns without effect.
            if (namedSqlInfo == null)
            {
                IGTPLog log = VALRELIOLogManager.GetLogger(t);
                log.WriteSystemLog(LogLevel.Error, m => m("没有找到相应的命名sql: [{0}]", sqlName));

                throw new VALRELIOReportServiceException(ReportServiceErrorCode.NOT_FOUND_NAMEDSQL, sqlName);
            }
        }

        #region 检查类型是否存在，如果不存在则抛出类型未定义的异常。

        /// <summary>
        /// 未找到指定自定义类型，抛出类型未找到的异常。
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="typeName"></param>
        /// <param name="t"></param>
        internal static void ThrowByCustomTypeNotFind(Exception ex,string typeName, Type t)
        {
            // ex is logged through WriteExceptionLog so its details are written together with the
            // type name that could not be found.
            IGTPLog log = VALRELIOLogManager.GetLogger(t);
            log.WriteExceptionLog(ex, m => m("未找到指定的自定义类型: [{0}]",typeName));
            // ex becomes the inner exception, so the original lookup failure stays reachable from
            // the thrown VALRELIOReportServiceException.
            throw new VALRELIOReportServiceException(ex, ReportServiceErrorCode.NOT_FOUND_TYPE, typeName);
        }

        /// <summary>
        /// 创建指定类型的实例失败时，抛出不能创建实例异常。
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="clazz"></param>
        /// <param name="t"></param>
        internal static void ThrowByCreateObject(Exception ex, Type clazz, Type t)
        {
            IGTPLog log = VALRELIOLogManager.GetLogger(t);
            // The qualified name of clazz is built once for the log and again for the exception
            // argument, so both show the same text.
            log.WriteExceptionLog(ex, m => m("创建给定类型的实例失败: [{0}]", RuntimeResolver.CreateQualifiedName(clazz)));
            throw new VALRELIOReportServiceException(ex, ReportServiceErrorCode.CREATE_OBJECT_ERROR_BY_TYPENAME, RuntimeResolver.CreateQualifiedName(clazz));
        }

        /// <summary>
        /// 未找到指定的报表类型。
        /// </summary>
        /// <param name="dsType"></param>
        /// <param name="t"></param>
        internal static void ThrowReportTypeIsUndefine(DsType dsType, Type t)
        {
            IGTPLog log = VALRELIOLogManager.GetLogger(t);
            log.WriteSystemLog(LogLevel.Error, m => m("未找报表的数据类型: [{0}]", dsType));
            // Reuses NOT_FOUND_TYPE, the code ThrowByCustomTypeNotFind also uses, so the argument
            // (here the DsType value, not a type name) is what tells the two cases apart; no inner
            // exception is attached.
            throw new VALRELIOReportServiceException(ReportServiceErrorCode.NOT_FOUND_TYPE, dsType);
        }

        #endregion

        /// <summary>
        /// 请求报表服务异常。
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="t"></param>
        internal static void ThrowGetRequestException(Exception ex, Type t)
        {
            IGTPLog log = VALRELIOLogManager.GetLogger(t);
            // The log message has no format arguments; the request details are only in ex, which
            // is also kept as the inner exception.
            log.WriteExceptionLog(ex, m=>m("请求报表(web)服务失败。"));
            throw new VALRELIOReportServiceException(ex, ReportServiceErrorCode.REQUEST_REPORT_WEB_IS_FAILE);
        }

        /// <summary>
        /// 当解析raq内容结构出现异常时抛出。
        /// </summary>
        /// <param name="temp"></param>
        /// <param name="t"></param>
        internal static void ThrowResolveRaqException(string temp, Type t)
        {
            IGTPLog log = VALRELIOLogManager.GetLogger(t);
            // temp is wrapped in a new Exception only so WriteExceptionLog has an exception to
            // record; since it is never thrown, it has no stack trace.
            log.WriteExceptionLog(new Exception(temp), m=>m("请求报表数据集出错，错误信息：【{0}】", temp));
            // The thrown exception carries temp as an argument rather than the wrapper Exception
            // as its cause.
            throw new VALRELIOReportServiceException(ReportServiceErrorCode.RESOLVE_RAQ_IS_FAILE, temp);
        }

        /// <summary>
        /// 当报表数据集信息查询失败时抛出。
        /// </summary>
        /// <param name="reportId"></param>
        /// <param name="dsName"></param>
        /// <param name="t"></param>
        internal static void ThrowQueryReportException(long reportId, string dsName, Type t)
        {
            IGTPLog log = VALRELIOLogManager.GetLogger(t);
            // Both reportId and dsName appear in the log and in the exception, in that order,
            // matching the {0} and {1} slots.
            log.WriteSystemLog(LogLevel.Error, m=>m("根据报表ID【{0}】未能从数据源【{1}】找到相应的数据",reportId,dsName));
            throw new VALRELIOReportServiceException(ReportServiceErrorCode.NOT_FOUND_REPORTINFO_BY_ID, reportId, dsName);
        }

        /// <summary>
        /// 当报表未找到相应的数据集信息时抛出。
        /// </summary>
        /// <param name="reportName"></param>
        /// <param name="type"></param>
        internal static void ThrowReportDsIsNullException(string reportName, Type type)
        {
            IGTPLog log = VALRELIOLogManager.GetLogger(type);
            log.WriteSystemLog(LogLevel.Error, m => m("报表[{0}]未找到相应的报表数据集信息。请查看当前报表是否具有数据集信息。", reportName));
            throw new VALRELIOReportServiceException(ReportServiceErrorCode.NOT_FOUND_DS_BY_ID, reportName);
        }

        /// <summary>
        /// 当报表的查询引擎与报表参数的Id都于它不相等时抛出。
        /// </summary>
        /// <param name="reportName"></param>
        /// <param name="queryEntityName"></param>
        internal static void ThrowReportQueryEntityIsNotFoundException(string reportName, string queryEntityName)
        {
            // Unlike most helpers, this one takes no Type and writes no log entry before throwing.
            throw new VALRELIOReportServiceException(ReportServiceErrorCode.QUERYPLAN_WITH_REPORT_IS_ERROR, reportName, queryEntityName);
        }


        /// <summary>
        /// Logs the reportId and throws REPORTPANE_NOT_EXIST_BY_REPORTID when no query panel exists
        /// for that report.
        /// </summary>
        internal static void ThrowReportPanelIsFound(long reportId,Type type)
        {
            IGTPLog log = VALRELIOLogManager.GetLogger(type);
            log.WriteSystemLog(LogLevel.Error, m => m("当前reportid:【{0}】对应的查询面板信息不存在",reportId));
            throw new VALRELIOReportServiceException(ReportServiceErrorCode.REPORTPANE_NOT_EXIST_BY_REPORTID,reportId);
        }

        internal static void ThrowByReleaseReport(string pageCode,Type type)
        {
            IGTPLog log = VALRELIOLogManager.GetLogger(type);
            log.WriteSystemLog(LogLevel.Error, m => m("当前发布菜单编码已经存在{0}",pageCode));
            // Throws VALRELIOBizException instead of VALRELIOReportServiceException, passing null
            // as the first argument and "REPORT" before the error code and pageCode.
            throw new VALRELIOBizException(null, "REPORT", ReportServiceErrorCode.PAGECODE_IS_EXIST, pageCode);
        }

        internal static void ThrowReportPanelQueryTypeIsNull(long reportId, Type type)
        {
            IGTPLog log = VALRELIOLogManager.GetLogger(type);
            log.WriteSystemLog(LogLevel.Error, m => m("当前报表[{0}]的查询面板类型为空，无法访问。", reportId));
            throw new VALRELIOReportServiceException(ReportServiceErrorCode.PANE_QUERYTYPE_IS_NULL, reportId);
        }

        internal static void ThrowReportServerAddressNotExistException(Type type)
        {
            IGTPLog log = VALRELIOLogManager.GetLogger(type);
            // Uses the plain-string overload of WriteSystemLog because the message has no
            // arguments; the exception carries only the error code.
            log.WriteSystemLog(LogLevel.Error, "从服务器控制台中没有找到报表服务的的请求地址。");
            throw new VALRELIOReportServiceException(ReportServiceErrorCode.REPORT_SERVER_ADDRESS_NOT_EXIST);
        }

        internal static void ThrowTomcatIsNotStartException(Type t, string address)
        {
            // Throws TOMCAT_IS_NOT_START with address as its argument and writes no log entry
            // first.
            throw new VALRELIOReportServiceException(ReportServiceErrorCode.TOMCAT_IS_NOT_START,address);
        }

        internal static void ThrowNamedSqlNotFoundStatement(string statementName, string namedSql, Type t)
        {
            IGTPLog log = VALRELIOLogManager.GetLogger(t);
            log.WriteSystemLog(LogLevel.Error, m=>m("在命名sql[{0}]中没有找到名称[{1}]的selectdStatement", namedSql, statementName));
            throw new VALRELIOReportServiceException(ReportServiceErrorCode.NOT_FOUND_STATEMENT, namedSql, statementName);
        }

        /// <summary>
        /// str serves both as the full log text and as the sole argument of the REPORT_GENERIC
        /// exception.
        /// </summary>
        internal static void ThrowReportException(string str, Type t)
        {
            IGTPLog log = VALRELIOLogManager.GetLogger(t);
            log.WriteSystemLog(LogLevel.Error, str);
            throw new VALRELIOReportServiceException(ReportServiceErrorCode.REPORT_GENERIC, str);
        }

        /// <summary>
        /// reportName and reportType fill the log's {0} and {1} in that order and go to the
        /// exception in the same order.
        /// </summary>
        internal static void ThrowQueryReportTypeErrorException(string reportName, string reportType, Type t)
        {
            IGTPLog log = VALRELIOLogManager.GetLogger(t);
            log.WriteSystemLog(LogLevel.Error, m=>m("当前展示的报表[{0}]的查询类型为[{1}]。不可以直接通过URL进行查看", reportName, reportType));
            throw new VALRELIOReportServiceException(ReportServiceErrorCode.QUERY_REPORT_TYPE_ERROR, reportName, reportType);
        }

        /// <summary>
        /// Like the helper below, this one throws without logging, passing reportName first and
        /// then the second value to the error code.
        /// </summary>
        internal static void ThrowReportPrintErrorException(string reportName, string dsType)
        {
            throw new VALRELIOReportServiceException(ReportServiceErrorCode.QUERY_REPORT_PRINT_ERROR, reportName, dsType);
        }

        internal static void ThrowReportPrintArgErrorException(string reportName, string argsName)
        {
            throw new VALRELIOReportServiceException(ReportServiceErrorCode.REPORT_PRINT_ARG_ERROR, reportName,argsName);
        }
    }
}
