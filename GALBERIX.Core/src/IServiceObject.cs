namespace GALBERIX.Core
{
    /// <summary>
    /// A message of the old (.svc) backend: it goes out as a request and comes back as the answer.
    /// </summary>
    public interface IServiceObject : IRequestObject, IResponseObject
    {
    }
}
