/*
 * Client platforms numbered iOS = 0 and Android = 1.
 */
using Refit;

using GALBERIX.Core.Json.Member;

namespace GALBERIX.Core
{
	public enum RequestPlatform
	{
		iOS = 0,
		Android = 1
	}
}
