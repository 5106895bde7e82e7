// Stand-in for the game's backend (not the real server): builds and starts the ASP.NET Core app on
// 127.0.0.1 at a given port, maps the REST routes under "api/<Service>/<Route>" and the SignalR hubs
// "/chat" and "/auc". Bodies are read and written with Newtonsoft.Json and Core's DataContract
// classes, the JSON the client's Refit serializer speaks. Each request is checked against its
// signature (HMAC-SHA256 keyed with the token, CrypterService) and, but for sign-up and login, its
// token; a token the server did not hand out (or one replaced by a later login) is answered with
// ResponseStatus.Unauthorized so that the client logs in again.
using System.Text.RegularExpressions;
using GALBERIX.Core;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace GALBERIX.GameServer
{
    public static class GameServerHost
    {
        /// <summary>
        /// Builds the app on http://127.0.0.1:{port}, seeds its state with the given seed and starts it.
        /// Stop it with StopAsync / DisposeAsync.
        /// </summary>
        public static async Task<WebApplication> StartAsync(int port, int seed = 1)
        {
            var app = Build(port, seed);
            await app.StartAsync();
            return app;
        }

        public static WebApplication Build(int port, int seed = 1)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ApplicationName = typeof(GameServerHost).Assembly.GetName().Name });
            builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.Services.AddSignalR();
            builder.Services.AddSingleton(new World(seed));
            var app = builder.Build();

            // The client joins "NewBackendUrl" (ending in "/") with "/chat" and "/auc": fold "//" first.
            app.Use((context, next) =>
            {
                string path = context.Request.Path.Value;
                if (path != null && path.Contains("//"))
                    context.Request.Path = Regex.Replace(path, "/{2,}", "/");
                return next();
            });
            app.UseWebSockets();
            app.UseRouting();
            app.MapHub<ChatHub>("/chat");
            app.MapHub<AuctionHub>("/auc");
            app.MapGet("/api/Common/GetVersion", () => typeof(GameServerHost).Assembly.GetName().Version.ToString(3));
            app.MapGet("/api/Authentication/Ping", () => Results.Text("{\"Status\":1}", "application/json"));
            AccountRoutes.Map(app);
            ClubRoutes.Map(app);
            SquadRoutes.Map(app);
            StadiumRoutes.Map(app);
            CompetitionRoutes.Map(app);
            TrainingRoutes.Map(app);
            return app;
        }
    }

    /// <summary>The chat hub: the server sends "Post"(Guid, ChatMessage) and "Typing"(Guid, string).</summary>
    public class ChatHub : Hub
    {
    }

    /// <summary>The auction hub: the server sends "Bidded"(JsonRealtimeBid).</summary>
    public class AuctionHub : Hub
    {
    }

    /// <summary>A refusal the client shows: Status not OK and an ErrorMessage.</summary>
    public class Refusal : Exception
    {
        public ResponseStatus Status { get; }

        public Refusal(string message, ResponseStatus status = ResponseStatus.OperationForbidden) : base(message)
        {
            Status = status;
        }
    }

    /// <summary>One request being answered: the state, the caller's team and hub messages to send after it.</summary>
    public class Call
    {
        public World W;
        public Team Me;
        public IServiceProvider Services;
        public readonly List<Func<Task>> After = new();

        public void Send<THub>(string method, params object[] args) where THub : Hub
        {
            var hub = Services.GetRequiredService<IHubContext<THub>>();
            After.Add(() => hub.Clients.All.SendCoreAsync(method, args));
        }

        public void PayMoney(long amount, string type, string text)
        {
            if (amount <= 0)
                return;
            if (Me.Money < amount)
                throw new Refusal($"Not enough money: {amount:N0} needed, {Me.Money:N0} available.");
            Me.Money -= amount;
            W.Book(Me, W.Now, type, text, false, amount);
        }

        public void PayStars(long stars)
        {
            if (stars <= 0)
                return;
            if (Me.Stars < stars)
                throw new Refusal($"Not enough stars: {stars} needed, {Me.Stars} available.");
            Me.Stars -= (int)stars;
        }

        public void PayMedipacks(int count)
        {
            if (Me.Medipacks < count)
                throw new Refusal($"Not enough medipacks: {count} needed, {Me.Medipacks} available.");
            Me.Medipacks -= count;
        }

        public SquadPlayerData Player(Guid id) => Me.Players.FirstOrDefault(p => p.ID == id) ?? throw new Refusal("No such player in your squad.", ResponseStatus.InvalidRequest);
    }

    internal static class Api
    {
        public static T Ok<T>(T response) where T : IResponseObject
        {
            response.Status = ResponseStatus.OK;
            return response;
        }

        public static ResponseObject Ok() => new ResponseObject { Status = ResponseStatus.OK };

        /// <summary>Maps POST api/{route}; the handler runs under the state's lock.</summary>
        public static void Post<TReq>(this WebApplication app, string route, Func<Call, TReq, object> handler, bool auth = true)
            where TReq : class, IRequestObject, new()
        {
            app.MapPost("/api/" + route, async context =>
            {
                string body;
                using (var reader = new StreamReader(context.Request.Body))
                    body = await reader.ReadToEndAsync();
                var call = new Call { W = context.RequestServices.GetRequiredService<World>(), Services = context.RequestServices };
                string json;
                lock (call.W.Sync)
                {
                    object result;
                    try
                    {
                        var request = (string.IsNullOrWhiteSpace(body) ? null : JsonConvert.DeserializeObject<TReq>(body)) ?? new TReq();
                        call.W.Tick();
                        if (!IsSigned(request))
                            result = new ResponseObject { Status = ResponseStatus.AuthenticationError, ErrorMessage = "The request's signature does not match." };
                        else if (auth && !call.W.Sessions.TryGetValue(request.Token ?? "", out call.Me))
                            result = new ResponseObject { Status = ResponseStatus.Unauthorized, ErrorMessage = "Your session has ended; you are logged in again." };
                        else
                            result = handler(call, request);
                    }
                    catch (Refusal refusal)
                    {
                        call.After.Clear();
                        result = new ResponseObject { Status = refusal.Status, ErrorMessage = refusal.Message };
                    }
                    catch (JsonException)
                    {
                        result = new ResponseObject { Status = ResponseStatus.InvalidRequest, ErrorMessage = "The request could not be read." };
                    }
                    json = JsonConvert.SerializeObject(result);
                }
                foreach (var send in call.After)
                    await send();
                context.Response.ContentType = "application/json; charset=utf-8";
                await context.Response.WriteAsync(json);
            });
        }

        /// <summary>The signature the client's CrypterService made over the request, keyed with its token.</summary>
        private static bool IsSigned(IRequestObject request)
        {
            string sent = request.Signature;
            new CrypterService().Sign(request);
            return !string.IsNullOrEmpty(sent) && string.Equals(sent, request.Signature, StringComparison.OrdinalIgnoreCase);
        }
    }
}
