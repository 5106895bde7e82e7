/*
 * Declares login verification and registration, plus IRequestObject, the request contract carrying
 * signature, token, locale, UTC offset, culture and an integer platform code.
 */
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public interface IRegisterService
    {
        Task<ResponseObject> VerifyLogin(string managerName);
        Task<RegisterResponse> Register(RegisterRequest request);
    }

    public interface IRequestObject
    {
        string Signature { get; set; }
        string Token { get; set; }
        string Locale { get; set; }
        string UtcOffset { get; set; }
        string Culture { get; set; }
        int Platform { get; set; }
    }
}
