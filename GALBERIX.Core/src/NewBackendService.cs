/*
 * Points its derived services at the `api/` path of the newer backend URL.
 */
namespace GALBERIX.Core
{
    public abstract class NewBackendService<T> : BackendService<T> where T : class
    {
        protected override string ServiceUrl => URLHelper.NewBackendUrl + "api/";
    }
}
