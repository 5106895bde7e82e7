/*
 * Support-ticket shapes read by Newtonsoft.Json. A TicketList holds an unread count, an images
 * flag and the tickets. Each Ticket keeps its status, timestamps, optional linked result id and
 * ordered messages. Each TicketMessage carries sender, text, time and image strings. Every list
 * starts empty, so a missing key yields an empty collection, not null. TicketResult is built in
 * code and carries no JSON bindings.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GALBERIX.Core.Api {
    public sealed class TicketMessage {
        [JsonProperty("from")] public string From;
        [JsonProperty("text")] public string Text;
        [JsonProperty("at")] public DateTime At;
        [JsonProperty("images")] public List<string> Images = new List<string>();
    }

    public sealed class Ticket {
        [JsonProperty("id")] public string Id;
        [JsonProperty("subject")] public string Subject;
        [JsonProperty("status")] public string Status;
        [JsonProperty("unread")] public bool Unread;
        [JsonProperty("count")] public int Count;
        [JsonProperty("resultId")] public string ResultId;
        [JsonProperty("createdAt")] public DateTime CreatedAt;
        [JsonProperty("updatedAt")] public DateTime UpdatedAt;
        [JsonProperty("messages")] public List<TicketMessage> Messages =
            new List<TicketMessage>();
    }

    public sealed class TicketList {
        [JsonProperty("unread")] public int Unread;
        [JsonProperty("images")] public bool Images;
        [JsonProperty("tickets")] public List<Ticket> Tickets =
            new List<Ticket>();
    }

    // The outcome of a write. Problem is null on success.
    public sealed class TicketResult {
        public Ticket Ticket;
        public string Problem;
    }
}
