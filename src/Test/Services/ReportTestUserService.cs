/*
 * Concrete report test user service. Its parameterless constructor passes the inherited
 * METADATA_NAME; the other constructor takes a different entity name. Both constructors are
 * protected.
 */
using System;
using VALRELIO.Report.Test.Entities;
using VALRELIO.Runtime.Core.Loaders;

namespace VALRELIO.Report.Test.Services
{
    [Business(Name = "VALRELIO.Report.Test.ReportTestUser", MetadataType = MetadataRuntimeType.SERVICE)]
    public class ReportTestUserService : AbstractReportTestUserService
    {
        protected ReportTestUserService() : base(METADATA_NAME)
        {
        }

        protected ReportTestUserService(String entityName) : base(entityName)
        {
        }
    }
}
