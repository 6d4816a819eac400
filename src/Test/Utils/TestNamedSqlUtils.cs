/*
 * Runs one named SQL select whose rows come back as ReportTestUser entities. It gets an executor
 * for the statement name from the given data source, which defaults to "default", and passes the
 * four arguments in a name-keyed dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using VALRELIO.Runtime.Core.Loaders;
using VALRELIO.Runtime.DataObject.Extensions;
using VALRELIO.Runtime.NamedSql.Ibatis;
using VALRELIO.Runtime.NamedSql;

using VALRELIO.Report.Test.Entities;

namespace VALRELIO.Report.Test.Utils
{
    [Generated]
    [Version(Version = "1.0.0.0")]
    internal static class TestNamedSqlUtils
    {
        #region SELECT TestNamedSql.SelectStatementInfo 測試select語句

		// package=VALRELIO.Report.Test, resultType=ReportTestUser
        [Generated]
        internal static IList<ReportTestUser> SelectStatementInfo(long id, string fid, string sex, string aaa, String dsName = "default")
        {
            ISqlStatementExecutor iSqlStatementExecutor = NamedSqlUtils.GetExecutor(dsName, "VALRELIO.Report.Test.TestNamedSql.SelectStatementInfo");
			// Each argument is added under its own name, with a null fid, sex or aaa still added
			// as a null entry; sex is passed as a string, not as a SexEnum.
			IDictionary<string, object> param = new Dictionary<string, object>();

			param.Add("id", id);

			param.Add("fid", fid);

			param.Add("sex", sex);

			param.Add("aaa", aaa);

            // The result is mapped straight to ReportTestUser, even though a separate
            // ReportTestUserQuery type exists.
            return iSqlStatementExecutor.QueryForList<ReportTestUser>(param);
        }


        #endregion
    }
}
