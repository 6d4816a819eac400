/*
 * Service contract for TestUserIntrodution entities with long keys. It is registered under the
 * entity's name and adds nothing to the generic service.
 */
using System;

using VALRELIO.Runtime.Biz.Service;
using VALRELIO.Runtime.Core.Loaders;

using VALRELIO.Report.Test.Entities;

namespace VALRELIO.Report.Test.Services
{
    [ServiceAnnotation(Name = "VALRELIO.Report.Test.TestUserIntrodution")]
    [Generated]
    [Version(Version = "1.0.0.0")]
    public interface ITestUserIntrodutionService : IBaseEntityService<long, TestUserIntrodution>
    {

    }
}
