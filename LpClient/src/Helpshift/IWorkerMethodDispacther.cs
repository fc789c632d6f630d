/*
 * Routes a call by method identifier and api name, passing loosely typed object arguments.
 */
namespace Helpshift
{
    public interface IWorkerMethodDispacther
    {
        void resolveAndCallApi(string methodIdentifier, string api, object[] args);
    }

}
