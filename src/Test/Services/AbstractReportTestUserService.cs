/*
 * Abstract base for the report test user service: it inherits generic long-keyed entity service
 * behavior for ReportTestUser, implements IReportTestUserService, and forwards an entity name to
 * the base.
 */
using System;
using VALRELIO.Runtime.Biz.Service;
using VALRELIO.Runtime.Core.Loaders;

using VALRELIO.Report.Test.Entities;

namespace VALRELIO.Report.Test.Services
{
    [Generated]
    [Version(Version = "1.0.0.0")]
    public abstract class AbstractReportTestUserService : BaseEntityService<long, ReportTestUser>, IReportTestUserService
    {
        protected const String METADATA_NAME = "VALRELIO.Report.Test.ReportTestUser";

        protected AbstractReportTestUserService(String entityName) : base(entityName)
        {
        }

    }

}
