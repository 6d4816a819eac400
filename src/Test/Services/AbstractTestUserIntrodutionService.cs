/*
 * Abstract base for the introduction service: it inherits generic long-keyed entity service
 * behavior for TestUserIntrodution, implements ITestUserIntrodutionService, and forwards the given
 * entity name to the base.
 */
using System;
using VALRELIO.Runtime.Biz.Service;
using VALRELIO.Runtime.Core.Loaders;

using VALRELIO.Report.Test.Entities;

namespace VALRELIO.Report.Test.Services
{
    [Generated]
    [Version(Version = "1.0.0.0")]
    public abstract class AbstractTestUserIntrodutionService : BaseEntityService<long, TestUserIntrodution>, ITestUserIntrodutionService
    {
        protected const String METADATA_NAME = "VALRELIO.Report.Test.TestUserIntrodution";

        protected AbstractTestUserIntrodutionService(String entityName) : base(entityName)
        {
        }

    }

}
