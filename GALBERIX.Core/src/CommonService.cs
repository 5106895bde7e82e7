/*
 * Wraps lookups of countries, season text and version on the common API, with the inherited
 * authentication check switched off for this service.
 */
using System;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public class CommonService : NewBackendService<ICommonApi>, ICommonService
    {
        protected override bool ShouldCheckAuthentication => false;

        protected override string ServiceName => "Common";

        public async Task<CountriesResponse> GetCountries()
            => await this.CallApi(_api.GetCountries, new RequestObject());

        public async Task<string> GetSeasonInfo()
        {
            return (await this.CallApi(_api.GetSeasonInfo, new RequestObject()))?.Text;
        }

        /// <summary>
        /// Calls _api directly rather than through CallApi, swallows any exception, and returns "0"
        /// when the call fails or yields null.
        /// </summary>
        public async Task<string> GetVersion()
        {
            string result = null;

            try
            {
                result = await _api.GetVersion();
            }
            catch
            {
            }

            return result ?? "0";
        }
    }
}
