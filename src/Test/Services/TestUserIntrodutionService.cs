/*
 * Concrete introduction service. Its parameterless constructor passes the inherited
 * TestUserIntrodution metadata name, while the second constructor accepts any entity name. Both
 * constructors are protected.
 */
using System;
using VALRELIO.Report.Test.Entities;
using VALRELIO.Runtime.Core.Loaders;

namespace VALRELIO.Report.Test.Services
{
    [Business(Name = "VALRELIO.Report.Test.TestUserIntrodution", MetadataType = MetadataRuntimeType.SERVICE)]
    public class TestUserIntrodutionService : AbstractTestUserIntrodutionService
    {
        protected TestUserIntrodutionService() : base(METADATA_NAME)
        {
        }

        protected TestUserIntrodutionService(String entityName) : base(entityName)
        {
        }
    }
}
