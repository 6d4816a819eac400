/*
 * Turns a named SQL statement, addressed as "namespace;statement", into native SQL for a report
 * data set. At runtime it also records the parameters it binds. CreateSql gets the statement's
 * executor from NamedSqlUtils, builds an IDbCommand and translates its command text. At runtime
 * the command is built from the query's text arguments, and each bound parameter is appended to
 * sqlArgsBuiler. CreateSqlArgs returns that text, so it only has content after a runtime CreateSql
 * call. In design mode no values are passed, and a translation error is logged and the raw command
 * text is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VALRELIO.Runtime.NamedSql;
using VALRELIO.Runtime.NamedSql.Ibatis;
using VALRELIO.Runtime.DataObject;
using VALRELIO.Runtime.Metadata.Model.NamedSql;
using VALRELIO.Runtime.GSql.Client;
using VALRELIO.Runtime.GSql.Client.ADO;
using VALRELIO.Report.Facade.Entities;
using VALRELIO.Report.Biz.Facade.XmlConfig;
using System.Data;
using VALRELIO.Runtime.Common.Logging;

namespace VALRELIO.Report.Biz.Facade.SqlCreator
{
    class NamedSqlSqlCreator : AbstractISqlCreator
    {
        private bool _isRuntime = false;
        private QueryParameter _parameter;
        private VALRELIODataSet _dataSet;
       
        public NamedSqlSqlCreator(QueryParameter parameter)
        {
            this._isRuntime = true;
            this._parameter = parameter;
            // The argument builder starts empty in both modes. Every runtime CreateSql call
            // appends to it, so a second call repeats the entries.
            this.sqlArgsBuiler = new StringBuilder();
        }

        public NamedSqlSqlCreator(VALRELIODataSet dataSet)
        {
            _isRuntime = false;
            _dataSet = dataSet;
            this.sqlArgsBuiler = new StringBuilder();
        }

        IGTPLog log = VALRELIOLogManager.GetLogger(typeof(NamedSqlSqlCreator));

        public override string CreateSql()
        {
            string fullName = _isRuntime ? _parameter.ReportDs.FullName : _dataSet.FullName;
            string[] names = fullName.Split(new char[] { ';' });
            string nameSpace = string.Empty;
            string statementName = string.Empty;
            // A name without ';' leaves namespace and statement empty; extra parts after the
            // second are ignored.
            if (names.Length > 1)
            {
                nameSpace = names[0];
                statementName = names[1];
            }
            INamedSqlInfo namedSqlInfo = MetadataHelper.GetEngine().TryGetObject<INamedSqlInfo>(nameSpace);
            ThrowHelper.ValidatorNamedSql(nameSpace, namedSqlInfo, GetType());
            string sql = null;
            foreach (IStatementInfo statementInfo in namedSqlInfo.Statements)
            {
                if (statementName.Equals(statementInfo.Name))
                {
                    string fullStatementName = nameSpace + "." + statementName;
                    // The executor is requested from the "default" source under
                    // "namespace.statement", for example "ns.stmt".
                    ISqlStatementExecutor sqlExecutor = NamedSqlUtils.GetExecutor("default", fullStatementName);
                    IDictionary<string, object> values = new Dictionary<string, object>();
                    if (_isRuntime)
                    {
                        foreach (TextArg ta in _parameter.TextArgs)
                        {
                            string kkey = ta.Key;
                            string kkvalue = ta.Value;
                            log.WriteTraceLog(LogLevel.Trace, "参数名" + kkey + " 参数值" + kkvalue);
                            // Dictionary.Add throws ArgumentException if two text arguments share
                            // a key.
                            values.Add(kkey, kkvalue);
                        }
                        IDbCommand dbCommand = sqlExecutor.GetDbCommand(values);
                        // Each command parameter is cast to GSqlParameter; a parameter of another
                        // type makes the loop throw InvalidCastException.
                        foreach (GSqlParameter parameter in dbCommand.Parameters)
                        {
                            // Each entry reads name;#;value;#;type followed by "&&". For parameter
                            // p1 with value 5 and type T the text is "p1;#;5;#;T&&".
                            sqlArgsBuiler.Append(string.Format("{0}&&", string.Format("{0};#;{1};#;{2}", parameter.ParameterName, parameter.Value, parameter.GSqlDbType)));
                        }
                        log.WriteTraceLog(LogLevel.Trace, "组装参数：" + sqlArgsBuiler.ToString());
                        sql = dbCommand.CommandText;
                        log.WriteTraceLog(LogLevel.Trace, "组装前sql：" + sql);
                        var gsql = VALRELIO.Runtime.GSql.Client.Translator.TranslatorFactory.GetTranslator(ReportHelper.GetNativeDb()).TranslateGSql(sql);
                        log.WriteTraceLog(LogLevel.Trace, "组装后sql：" + gsql);
                        return gsql;
                    }
                    else
                    {
                        // At design time the command is built with no argument values.
                        IDbCommand dbCommand = sqlExecutor.GetDbCommand(values);
                        sql = dbCommand.CommandText;
                        log.WriteTraceLog(LogLevel.Trace, "非运行时sql：[" + sql + "]");
                        // In design mode a translation error does not stop the creator; the
                        // untranslated text is returned.
                        try
                        {
                            var gsql = VALRELIO.Runtime.GSql.Client.Translator.TranslatorFactory.GetTranslator(ReportHelper.GetNativeDb()).TranslateGSql(sql);
                            return gsql;
                        }
                        catch (Exception e)
                        {
                            log.WriteExceptionLog(e, "报表服务，解析命名sql出错;sql原始格式：[" + sql + "].在报表设计期允许出错。");
                            return sql;
                        }
                    }

                }
            }
            // Reached only when no statement in the namespace has the requested name.
            ThrowHelper.ThrowNamedSqlNotFoundStatement(statementName, nameSpace, GetType());
            return null;
        }

        StringBuilder sqlArgsBuiler;
        /// <summary>
        /// Returns an empty string in design mode or before CreateSql has run.
        /// </summary>
        public override string CreateSqlArgs()
        {
            return this.sqlArgsBuiler.ToString();
        }
    }
}
