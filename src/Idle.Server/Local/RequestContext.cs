/*
 * Groups an IDb and a Tools instance; the constructor assigns both readonly fields once.
 */
namespace Idle.Server.Local
{
    public class RequestContext
    {
        public readonly IDb Db;
        public readonly Tools Tools;

        public RequestContext(IDb db, Tools tools)
        {
            Db = db;
            Tools = tools;
        }
    }
}
