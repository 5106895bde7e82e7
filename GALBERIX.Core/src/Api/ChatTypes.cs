/*
 * Support chat shapes: ChatMsg is one exchanged line, SupportReply decodes the server's answer,
 * and SupportResult pairs that reply with a Problem string.
 */
using Newtonsoft.Json;

namespace GALBERIX.Core.Api {
    // One support message.
    public sealed class ChatMsg {
        [JsonProperty("from")] public string From;
        [JsonProperty("text")] public string Text;

        /// <summary>
        /// Parameterless constructor so Newtonsoft.Json can create the object before it sets the
        /// fields.
        /// </summary>
        public ChatMsg() {
        }

        public ChatMsg(string from, string text) {
            From = from;
            Text = text;
        }
    }

    public sealed class SupportReply {
        [JsonProperty("reply")] public string Reply;
        [JsonProperty("handoff")] public bool Handoff;
        [JsonProperty("offline")] public bool Offline;
    }

    public sealed class SupportResult {
        public SupportReply Reply;
        public string Problem;
    }
}
