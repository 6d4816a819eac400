// Platform stand-in: the titles of the issues whose members may still throw until they land.
namespace VALRELIO
{
    internal static class Pending
    {
        internal const string Store = "Report manager jobs: the store, the report server stand-in, portal pages and the module tree";
        internal const string Designer = "Designer jobs: metadata engine, GSql and named SQL, with the test component's metadata";
        internal const string Runtime = "Runtime jobs: report list, query report URL and print by entity";
    }
}
