/*
 * Declares a Refit client for chat: typing notice, posting and history, each a POST with body plus
 * version and capabilities headers.
 */
using System.Threading.Tasks;
using Refit;

namespace GALBERIX.Core
{
	public interface IChatApi
	{
		[Post("/Typing")]
		Task<ResponseObject> Typing([Body] ChatInfo request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		[Post("/Post")]
		Task<ResponseObject> Post([Body] ChatInfo request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		/// <summary>
		/// Returns ChatData, while the other two calls return only a ResponseObject.
		/// </summary>
		[Post("/GetChatHistory")]
		Task<ChatData> GetChatHistory([Body] RequestObject request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);
	}
}
