/*
 * Checks how the host routes calls to QueryController and to other controllers: the data-set type
 * names in order, a JSON round trip, and calls the router answers with an error.
 */
using System.Linq;
using Xunit;

namespace VALRELIO.Report.Tests
{
    public class QueryControllerTests
    {
        [Fact]
        public void TestReturnEnumListsTheDataSetTypesInOrder()
        {
            // Each result token is cast to text, so the names are compared in the order the action
            // returns them.
            var names = Host.Result("QueryController", "TestReturnEnum").Select(t => (string)t).ToArray();
            Assert.Equal(new[] { "query", "sql", "custom", "entity", "childEntity", "statement" }, names);
        }

        [Fact]
        public void TestArrayDesRoundTripsSemanticsThroughJson()
        {
            Assert.Equal("rpc", (string)Host.Call("QueryController", "TestArrayDes")["type"]);
        }

        [Fact]
        public void TheRouterOffersUIActionsOnly()
        {
            // Sent through the host, ReportEnable2 answers with type "exception", although
            // ReleaseControllerTests calls the same method directly on a controller instance.
            var answer = Host.Call("ReleaseController", "ReportEnable2", new long[] { 1 }, true);
            Assert.Equal("exception", (string)answer["type"]);
        }

        [Theory]
        [InlineData("TestUserListUIController")]
        [InlineData("TestUserQueryPanelUIController")]
        public void ThePageControllersResolveWithNoActionsOfTheirOwn(string controller)
        {
            // Both controllers resolve, but GetUrl is not an action of theirs, so the message
            // names the controller and the action, e.g. "No action
            // TestUserListUIController.GetUrl".
            Assert.Equal("No action " + controller + ".GetUrl", (string)Host.Call(controller, "GetUrl", 1)["message"]);
        }
    }
}
