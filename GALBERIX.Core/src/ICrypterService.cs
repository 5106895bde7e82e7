/*
 * Declares signing of a request object in place and MD5 hashing of a string.
 */
namespace GALBERIX.Core
{
    public interface ICrypterService
    {
        void Sign(IRequestObject obj);

        string CreateMD5(string value);
    }
}
