// Stand-in for the typing website: the app, shared helpers and the account
// routes (password sign-up/login/code/reset, the gt_sid cookie, /me, sessions).
using System.Text;
using GALBERIX.Core.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TypingSite;

public static partial class Site
{
    public const string Base = "/api/v1";
    public const string Cookie = "gt_sid";

    /// <summary>The site on 127.0.0.1:port (0 = any free port; read app.Urls after start).</summary>
    public static WebApplication Build(int port, Store s)
    {
        var b = WebApplication.CreateBuilder(new WebApplicationOptions { ApplicationName = typeof(Site).Assembly.GetName().Name });
        b.Logging.SetMinimumLevel(LogLevel.Warning);
        b.WebHost.UseUrls($"http://127.0.0.1:{port}");
        var app = b.Build();
        var api = app.MapGroup(Base);
        Accounts(api, s);
        Content(api, s);
        Scores(api, s);
        Support(api, s);
        return app;
    }

    // -------- helpers --------

    internal static IResult J(object o, int status = 200) =>
        Results.Content(o is JToken t ? t.ToString(Formatting.None) : JsonConvert.SerializeObject(o), "application/json", Encoding.UTF8, status);

    internal static IResult Err(int status, string code) => J(new JObject { ["error"] = code }, status);

    /// <summary>The JSON object body, or null when it is not one.</summary>
    internal static async Task<JObject> Body(HttpRequest r)
    {
        try { return JToken.Parse(await new StreamReader(r.Body).ReadToEndAsync()) as JObject; }
        catch (JsonException) { return null; }
    }

    internal static string Str(JObject o, string k) => o?[k]?.Type == JTokenType.String ? (string)o[k] : null;

    /// <summary>The session of the gt_sid cookie (touched), or null; call under the lock.</summary>
    internal static Session Sess(HttpContext c, Store s)
    {
        string token = c.Request.Cookies[Cookie];
        if (token == null || !s.Sessions.TryGetValue(token, out var x)) return null;
        if (DateTime.UtcNow - x.LastSeenAt > Store.SessionLife) { s.Sessions.Remove(token); return null; }
        x.LastSeenAt = DateTime.UtcNow;
        return x;
    }

    static string Email(string e)
    {
        e = e?.Trim().ToLowerInvariant();
        int at = e?.IndexOf('@') ?? -1;
        return at > 0 && e.IndexOf('.', at) > at + 1 && !e.EndsWith(".") && !e.Any(char.IsWhiteSpace) ? e : null;
    }

    static string NameError(string name) => string.IsNullOrEmpty(name) || name.Length > 60 ? "bad_name" : null;
    static string PasswordError(string pw) => pw == null || pw.Length < 8 ? "weak_password" : pw.Length > 200 ? "long_password" : null;

    static JObject MeOf(Store s, User u) => new()
    {
        ["id"] = u.Id, ["name"] = u.Name, ["email"] = u.Email, ["createdAt"] = u.CreatedAt,
        ["tests"] = s.Results.Count(r => r.UserId == u.Id),
    };

    /// <summary>A new session for u: the gt_sid cookie (Secure only over https) and the Me body.</summary>
    static IResult SignIn(HttpContext c, Store s, User u)
    {
        var ip = c.Connection.RemoteIpAddress?.MapToIPv4().ToString() ?? "";
        var x = new Session
        {
            Id = Store.NewId(6), Token = Store.NewId(32), UserId = u.Id, UserAgent = c.Request.Headers.UserAgent.ToString(),
            IpPrefix = ip.Contains('.') ? ip.Substring(0, ip.LastIndexOf('.')) + ".x" : ip,
            CreatedAt = DateTime.UtcNow, LastSeenAt = DateTime.UtcNow,
        };
        s.Sessions[x.Token] = x;
        c.Response.Cookies.Append(Cookie, x.Token, new CookieOptions
        {
            HttpOnly = true, Secure = c.Request.IsHttps, SameSite = SameSiteMode.Lax, Path = "/", Expires = DateTimeOffset.UtcNow + Store.SessionLife,
        });
        return J(MeOf(s, u));
    }

    // -------- accounts --------

    static void Accounts(RouteGroupBuilder api, Store s)
    {
        api.MapPost("/auth/password/signup", async (HttpContext c) =>
        {
            var b = await Body(c.Request);
            if (b == null) return Err(400, "bad_body");
            string name = Js.Trim(Str(b, "name") ?? ""), email = Email(Str(b, "email")), pw = Str(b, "password");
            string bad = NameError(name) ?? (email == null ? "bad_email" : PasswordError(pw));
            if (bad != null) return Err(400, bad);
            lock (s.Gate)
            {
                if (s.Users.ContainsKey(email)) return Err(409, "email_taken");
                var u = new User { Id = "u" + Store.NewId(6), Name = name, Email = email, CreatedAt = DateTime.UtcNow };
                Store.SetPassword(u, pw);
                s.Users[email] = u;
                return SignIn(c, s, u);
            }
        });

        api.MapPost("/auth/password/login", async (HttpContext c) =>
        {
            var b = await Body(c.Request);
            string email = Email(Str(b, "email")), pw = Str(b, "password");
            if (email == null || pw == null) return Err(400, "bad_credentials");
            lock (s.Gate)
            {
                var now = DateTime.UtcNow;
                if (s.Fails.TryGetValue(email, out var f) && now - f.Since > Store.CodeLife) s.Fails.Remove(email);
                if (s.Fails.TryGetValue(email, out f) && f.Count >= Store.MaxLoginFails) return Err(429, "too_many");
                if (!s.Users.TryGetValue(email, out var u) || !Store.Matches(u, pw))
                {
                    s.Fails[email] = (f.Count + 1, f.Count == 0 ? now : f.Since);
                    return Err(401, "bad_credentials");
                }
                s.Fails.Remove(email);
                return SignIn(c, s, u);
            }
        });

        // No mail can be sent: the code is printed on the console and kept in memory.
        // The reply is the same whether or not the address has an account.
        api.MapPost("/auth/password/code", async (HttpContext c) =>
        {
            string email = Email(Str(await Body(c.Request), "email"));
            if (email == null) return Err(400, "bad_email");
            lock (s.Gate)
                if (s.Users.ContainsKey(email))
                {
                    var code = Random.Shared.Next(0, 1_000_000).ToString("D6");
                    s.Codes[email] = new ResetCode { Code = code, Expires = DateTime.UtcNow + Store.CodeLife };
                    Console.WriteLine($"[typing site] reset code for {email}: {code}");
                }
            return J(new JObject { ["sent"] = true });
        });

        // A reset ends every session of the account, then signs this one in.
        api.MapPost("/auth/password/reset", async (HttpContext c) =>
        {
            var b = await Body(c.Request);
            string email = Email(Str(b, "email")), code = Str(b, "code")?.Trim(), pw = Str(b, "password");
            if (email == null || code == null) return Err(400, "bad_code");
            if (PasswordError(pw) is string bad) return Err(400, bad);
            lock (s.Gate)
            {
                if (!s.Codes.TryGetValue(email, out var rc) || rc.Expires < DateTime.UtcNow) { s.Codes.Remove(email); return Err(400, "bad_code"); }
                if (rc.Code != code)
                {
                    if (++rc.Tries >= Store.MaxLoginFails) s.Codes.Remove(email);
                    return Err(400, "bad_code");
                }
                s.Codes.Remove(email);
                var u = s.Users[email];
                Store.SetPassword(u, pw);
                foreach (var k in s.Sessions.Where(p => p.Value.UserId == u.Id).Select(p => p.Key).ToList()) s.Sessions.Remove(k);
                s.Fails.Remove(email);
                return SignIn(c, s, u);
            }
        });

        api.MapPost("/auth/logout", (HttpContext c) =>
        {
            lock (s.Gate)
                if (c.Request.Cookies[Cookie] is string t) s.Sessions.Remove(t);
            c.Response.Cookies.Delete(Cookie, new CookieOptions { Path = "/" });
            return J(new JObject { ["ok"] = true });
        });

        api.MapPost("/auth/logout-all", (HttpContext c) =>
        {
            lock (s.Gate)
            {
                var me = Sess(c, s);
                if (me == null) return Err(401, "signin");
                foreach (var k in s.Sessions.Where(p => p.Value.UserId == me.UserId).Select(p => p.Key).ToList()) s.Sessions.Remove(k);
            }
            c.Response.Cookies.Delete(Cookie, new CookieOptions { Path = "/" });
            return J(new JObject { ["ok"] = true });
        });

        api.MapGet("/me", (HttpContext c) =>
        {
            lock (s.Gate)
                return Sess(c, s) is Session me ? J(MeOf(s, s.UserById(me.UserId))) : Err(401, "signin");
        });

        // Only the name can be changed here.
        api.MapPatch("/me", async (HttpContext c) =>
        {
            var b = await Body(c.Request);
            lock (s.Gate)
            {
                if (Sess(c, s) is not Session me) return Err(401, "signin");
                if (b == null || b.Properties().Any(p => p.Name != "name")) return Err(400, "bad_field");
                var u = s.UserById(me.UserId);
                if (b["name"] != null)
                {
                    string name = Js.Trim(Str(b, "name") ?? "");
                    if (NameError(name) is string bad) return Err(400, bad);
                    u.Name = name;
                }
                return J(MeOf(s, u));
            }
        });

        api.MapGet("/me/sessions", (HttpContext c) =>
        {
            lock (s.Gate)
            {
                if (Sess(c, s) is not Session me) return Err(401, "signin");
                return J(s.Sessions.Values.Where(x => x.UserId == me.UserId).OrderByDescending(x => x.LastSeenAt).Select(x => new JObject
                {
                    ["id"] = x.Id, ["userAgent"] = x.UserAgent, ["ipPrefix"] = x.IpPrefix,
                    ["createdAt"] = x.CreatedAt, ["lastSeenAt"] = x.LastSeenAt, ["current"] = x == me,
                }).ToList());
            }
        });

        api.MapDelete("/me/sessions/{id}", (HttpContext c, string id) =>
        {
            lock (s.Gate)
            {
                if (Sess(c, s) is not Session me) return Err(401, "signin");
                var x = s.Sessions.Values.FirstOrDefault(v => v.Id == id && v.UserId == me.UserId);
                if (x == null) return Err(404, "not_found");
                s.Sessions.Remove(x.Token);
                return J(new JObject { ["ok"] = true });
            }
        });

        // Counts from the account's results and the badges they earn.
        api.MapGet("/me/achievements", (HttpContext c) =>
        {
            lock (s.Gate)
            {
                if (Sess(c, s) is not Session me) return Err(401, "signin");
                var mine = s.Results.Where(r => r.UserId == me.UserId).ToList();
                double best = mine.Count == 0 ? 0 : mine.Max(r => r.Net);
                var badges = new JArray();
                if (mine.Count >= 1) badges.Add("first-test");
                if (mine.Count >= 10) badges.Add("ten-tests");
                if (mine.Any(r => r.Qualified)) badges.Add("qualified");
                if (mine.Select(r => r.Exam).Distinct().Count() >= 3) badges.Add("three-exams");
                foreach (int w in new[] { 30, 40, 50 }) if (best >= w) badges.Add("net-" + w);
                return J(new JObject
                {
                    ["tests"] = mine.Count, ["qualified"] = mine.Count(r => r.Qualified), ["bestNet"] = best,
                    ["exams"] = mine.Select(r => r.Exam).Distinct().Count(), ["badges"] = badges,
                });
            }
        });
    }
}
