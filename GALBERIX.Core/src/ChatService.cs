/*
 * Exposes chat history, message posting and the typing signal as thin wrappers that hand the
 * matching _api method and its request object to the inherited CallApi.
 */
namespace GALBERIX.Core
{
    using System.Threading.Tasks;

    public class ChatService : NewBackendService<IChatApi>, IChatService
    {
        protected override string ServiceName => "Chat";

        public async Task<ChatData> GetChatHistory()
            => await this.CallApi(_api.GetChatHistory, new RequestObject());

        public async Task<ResponseObject> Post(string message)
            => await this.CallApi(_api.Post, new ChatInfo { Message = message });

        public async Task<ResponseObject> Typing()
            => await this.CallApi(_api.Typing, new ChatInfo());
    }
}
