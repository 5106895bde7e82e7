/*
 * Calls the authentication backend to check a manager name and to register a new account. Unlike
 * the other backend services, it turns off the base class's authentication check, so these calls
 * are made without it.
 */
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public class RegisterService : NewBackendService<IAuthApi>, IRegisterService
    {
        protected override string ServiceName => "Authentication";
        protected override bool ShouldCheckAuthentication => false;

        public async Task<ResponseObject> VerifyLogin(string managerName)
        {
            return await CallApi(
                _api.VerifyLogin,
                new TextRequest { Text = managerName },
                true);
        }

        public async Task<RegisterResponse> Register(RegisterRequest request)
        {
            return await CallApi(
                _api.Register,
                request,
                true);
        }
    }
}
