// Stand-in for the typing website: support — a plain rule-based chat (keyword
// rules in English and Hindi, no AI) and tickets with up to 3 JPEG screenshots.
using GALBERIX.Core.Api;
using GALBERIX.Core.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TypingSite;

public static partial class Site
{
    public const int MaxTurns = 20, MaxChatText = 2000, MaxTicketText = 5000, MaxImages = 3, MaxImageBytes = 5 << 20, MaxOpenTickets = 5;

    static readonly (string[] Keys, string En, string Hi, bool Handoff)[] ChatRules =
    {
        (new[] { "password", "log in", "login", "sign in", "पासवर्ड", "लॉगिन" },
            "To reset your password choose \"Forgot password\", enter your e-mail, then type the 6-digit code you get with your new password.",
            "पासवर्ड बदलने के लिए \"पासवर्ड भूल गए\" चुनें, अपना ई-मेल डालें, फिर मिला हुआ 6 अंकों का कोड नए पासवर्ड के साथ लिखें।", false),
        (new[] { "keyboard", "kruti", "inscript", "remington", "कीबोर्ड", "कृतिदेव" },
            "Hindi tests can be typed on Mangal (Inscript), Kruti Dev or Mangal (Remington Gail); pick the keyboard before you start.",
            "हिंदी टेस्ट मंगल (इनस्क्रिप्ट), कृतिदेव या मंगल (रेमिंगटन गेल) पर दिए जा सकते हैं; शुरू करने से पहले कीबोर्ड चुनें।", false),
        (new[] { "refund", "payment", "paid", "donat", "supporter", "भुगतान" },
            "Payments are handled by the team. Send this as a ticket with the payment date and they will check it.",
            "भुगतान की जाँच टीम करती है। भुगतान की तारीख के साथ टिकट भेजें।", true),
        (new[] { "human", "agent", "person", "ticket", "टिकट" },
            "I'll pass this to the support team. Send it as a ticket and they will answer there.",
            "मैं यह सहायता टीम को भेज रहा हूँ। इसे टिकट के रूप में भेजें, जवाब वहीं आएगा।", true),
        (new[] { "result", "score", "net", "accuracy", "wpm", "marks", "speed", "रिज़ल्ट", "स्पीड", "अंक" },
            "Net speed is your gross speed less the penalty for mistakes; each exam's rules set the penalty and the pass mark. Open the result to see the calculation step by step.",
            "नेट स्पीड आपकी ग्रॉस स्पीड में से गलतियों की कटौती घटाकर बनती है; कटौती और पास अंक हर परीक्षा के नियम तय करते हैं। पूरा हिसाब रिज़ल्ट खोलकर देखें।", false),
    };

    static bool IsHindi(string t) => t.Any(ch => ch >= '\u0900' && ch <= '\u097F');

    /// <summary>The reply to the last user turn, by the first rule whose keyword it has; none → hand off.</summary>
    static JObject ChatReply(Store s, HttpContext c, JObject b)
    {
        var turns = b?["messages"] as JArray;
        var last = turns?.LastOrDefault() as JObject;
        string text = Js.Trim(Str(last, "text") ?? "");
        if (text.Length == 0 || Str(last, "from") != "user") return new JObject { ["error"] = "empty" };
        if (turns.Count > MaxTurns) return new JObject { ["error"] = "too_many_turns" };
        if (turns.Any(t => (Str(t as JObject, "text") ?? "").Length > MaxChatText)) return new JObject { ["error"] = "too_long" };
        bool hi = IsHindi(text);
        string low = text.ToLowerInvariant();
        var rule = ChatRules.FirstOrDefault(r => r.Keys.Any(k => low.Contains(k)));
        bool handoff = rule.Keys == null || rule.Handoff;
        string reply = rule.Keys != null ? (hi ? rule.Hi : rule.En)
            : hi ? "इसका जवाब मैं यहाँ नहीं दे सकता। इसे टिकट के रूप में भेजें, टीम जवाब देगी।"
            : "I can't answer that here. Send it as a ticket and the team will reply.";
        string viewer = Viewer(c, s), rid = Str(b, "resultId");
        if (rid != null && s.Results.FirstOrDefault(r => (r.Id == rid || r.LocalId == rid) && r.Person == viewer) is Result res)
            reply = (hi ? $"आपका रिज़ल्ट ({res.Exam}): नेट {res.Net} wpm, शुद्धता {res.Accuracy}%, {(res.Qualified ? "पास" : "पास नहीं")}। "
                        : $"Your result ({res.Exam}): net {res.Net} wpm, accuracy {res.Accuracy}%, {(res.Qualified ? "qualified" : "not qualified")}. ") + reply;
        // No one staffs this stand-in, so a hand-off always waits for a ticket.
        return new JObject { ["reply"] = reply, ["handoff"] = handoff, ["offline"] = handoff };
    }

    static Ticket Summary(Ticket t) => new()
    {
        Id = t.Id, Subject = t.Subject, Status = t.Status, Unread = t.Unread, Count = t.Count, ResultId = t.ResultId, CreatedAt = t.CreatedAt, UpdatedAt = t.UpdatedAt,
    };

    /// <summary>A message from a ticket form (text and JPEG images), or the error code refusing it.</summary>
    static async Task<(TicketMessage M, List<byte[]> Shots, IFormCollection Form, string Error)> ReadMessage(HttpRequest r)
    {
        if (!r.HasFormContentType) return (null, null, null, "bad_body");
        var form = await r.ReadFormAsync();
        string text = Js.Trim(form["text"].ToString());
        if (text.Length == 0) return (null, null, form, "empty");
        if (text.Length > MaxTicketText) return (null, null, form, "too_long");
        var files = form.Files.GetFiles("images");
        if (files.Count > MaxImages) return (null, null, form, "too_many_images");
        var m = new TicketMessage { From = "user", Text = text, At = DateTime.UtcNow };
        var shots = new List<byte[]>();
        foreach (var f in files)
        {
            if (f.ContentType != "image/jpeg" || f.Length < 3 || f.Length > MaxImageBytes) return (null, null, form, "bad_image");
            using var ms = new MemoryStream();
            await f.CopyToAsync(ms);
            var bytes = ms.ToArray();
            if (bytes[0] != 0xFF || bytes[1] != 0xD8 || bytes[2] != 0xFF) return (null, null, form, "bad_image");
            shots.Add(bytes);
        }
        return (m, shots, form, null);
    }

    /// <summary>Stores the screenshots and links them from the message; call under the lock.</summary>
    static void Attach(Store s, TicketMessage m, List<byte[]> shots)
    {
        foreach (var bytes in shots)
        {
            string id = Store.NewId(9);
            s.Images[id] = bytes;
            m.Images.Add($"{Base}/support/images/{id}");
        }
    }

    static void Support(RouteGroupBuilder api, Store s)
    {
        api.MapPost("/support/chat", async (HttpContext c) =>
        {
            var b = await Body(c.Request);
            lock (s.Gate)
            {
                var reply = ChatReply(s, c, b);
                return reply["error"] != null ? J(reply, 400) : J(reply);
            }
        });

        api.MapGet("/support/tickets", (HttpContext c) =>
        {
            lock (s.Gate)
            {
                if (Sess(c, s) is not Session me) return Err(401, "signin");
                var mine = s.Tickets.Where(t => t.UserId == me.UserId).Select(t => t.T).OrderByDescending(t => t.UpdatedAt).ToList();
                return J(new TicketList { Unread = mine.Count(t => t.Unread), Images = true, Tickets = mine.Select(Summary).ToList() });
            }
        });

        api.MapGet("/support/tickets/{id}", (HttpContext c, string id) =>
        {
            lock (s.Gate)
            {
                if (Sess(c, s) is not Session me) return Err(401, "signin");
                if (s.Tickets.FirstOrDefault(t => t.T.Id == id && t.UserId == me.UserId) is not TicketRec t) return Err(404, "not_found");
                t.T.Unread = false;
                return J(t.T);
            }
        });

        api.MapPost("/support/tickets", async (HttpContext c) =>
        {
            lock (s.Gate)
            {
                if (Sess(c, s) is not Session me) return Err(401, "signin");
                if (s.Tickets.Count(t => t.UserId == me.UserId && t.T.Status != "closed") >= MaxOpenTickets) return Err(429, "too_many");
            }
            var (m, shots, form, error) = await ReadMessage(c.Request);
            if (error != null) return Err(400, error);
            List<ChatMsg> chat = null;
            if (form["chat"].Count > 0)
                try { chat = JsonConvert.DeserializeObject<List<ChatMsg>>(form["chat"].ToString()); }
                catch (JsonException) { return Err(400, "bad_body"); }
            lock (s.Gate)
            {
                var me = Sess(c, s);
                string first = m.Text.Split('\n')[0];
                var t = new Ticket
                {
                    Id = "t" + Store.NewId(6), Subject = first.Length > 80 ? first.Substring(0, 80) : first, Status = "open",
                    ResultId = string.IsNullOrEmpty(form["resultId"]) ? null : form["resultId"].ToString(), CreatedAt = m.At, UpdatedAt = m.At, Count = 1,
                };
                Attach(s, m, shots);
                t.Messages.Add(m);
                s.Tickets.Add(new TicketRec { UserId = me.UserId, Lang = form["lang"] == "hi" ? "hi" : "en", Chat = chat ?? new(), T = t });
                return J(t);
            }
        });

        api.MapPost("/support/tickets/{id}/messages", async (HttpContext c, string id) =>
        {
            lock (s.Gate)
            {
                if (Sess(c, s) is not Session me) return Err(401, "signin");
                var t = s.Tickets.FirstOrDefault(x => x.T.Id == id && x.UserId == me.UserId);
                if (t == null) return Err(404, "not_found");
                if (t.T.Status == "closed") return Err(409, "closed");
            }
            var (m, shots, _, error) = await ReadMessage(c.Request);
            if (error != null) return Err(400, error);
            lock (s.Gate)
            {
                var t = s.Tickets.First(x => x.T.Id == id).T;
                Attach(s, m, shots);
                t.Messages.Add(m);
                t.Count = t.Messages.Count;
                t.UpdatedAt = m.At;
                return J(t);
            }
        });

        api.MapPost("/support/tickets/{id}/close", (HttpContext c, string id) =>
        {
            lock (s.Gate)
            {
                if (Sess(c, s) is not Session me) return Err(401, "signin");
                if (s.Tickets.FirstOrDefault(x => x.T.Id == id && x.UserId == me.UserId) is not TicketRec t) return Err(404, "not_found");
                t.T.Status = "closed";
                t.T.UpdatedAt = DateTime.UtcNow;
                return J(t.T);
            }
        });

        // The screenshots a ticket links to, for its owner only.
        api.MapGet("/support/images/{id}", (HttpContext c, string id) =>
        {
            lock (s.Gate)
            {
                string url = $"{Base}/support/images/{id}";
                if (Sess(c, s) is not Session me) return Err(401, "signin");
                bool own = s.Tickets.Any(t => t.UserId == me.UserId && t.T.Messages.Any(m => m.Images.Contains(url)));
                return own && s.Images.TryGetValue(id, out var bytes) ? Results.Bytes(bytes, "image/jpeg") : Err(404, "not_found");
            }
        });
    }
}
