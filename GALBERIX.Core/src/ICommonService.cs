/*
 * Declares common lookups. Note that GetSeasonInfo returns a string where the API returns
 * TextResponse.
 */
using System.Threading.Tasks;
namespace GALBERIX.Core
{
	public interface ICommonService
	{
		Task<CountriesResponse> GetCountries();
		Task<string> GetSeasonInfo();
		Task<string> GetVersion();
	}
}
