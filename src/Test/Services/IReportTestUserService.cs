/*
 * Service contract for ReportTestUser entities with long keys. It is registered under the entity's
 * name and adds nothing to the generic entity service.
 */
using System;

using VALRELIO.Runtime.Biz.Service;
using VALRELIO.Runtime.Core.Loaders;

using VALRELIO.Report.Test.Entities;

namespace VALRELIO.Report.Test.Services
{
    [ServiceAnnotation(Name = "VALRELIO.Report.Test.ReportTestUser")]
    [Generated]
    [Version(Version = "1.0.0.0")]
    public interface IReportTestUserService : IBaseEntityService<long, ReportTestUser>
    {

    }
}
