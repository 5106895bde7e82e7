/*
 * Declares the app-side chat calls, which need no request objects from the caller.
 */
using System.Threading.Tasks;
namespace GALBERIX.Core
{
	public interface IChatService
	{
		Task<ResponseObject> Typing();
		Task<ResponseObject> Post(string message);
		Task<ChatData> GetChatHistory();
	}
}
