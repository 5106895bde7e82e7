// Stand-in for the game's backend (not the real server): sign-up and login (api/Authentication),
// countries (api/Common), the user's settings and rewards (api/User), the tutorial (api/Tutorial) and
// the chat (api/Chat, hub "/chat").
using System.Security.Cryptography;
using GALBERIX.Core;
using Microsoft.AspNetCore.Builder;

namespace GALBERIX.GameServer
{
    internal static class AccountRoutes
    {
        public const int DailyReward = 2;

        public static void Map(WebApplication app)
        {
            #region Authentication

            app.Post<AuthRequest>("Authentication/Login", (c, r) =>
            {
                var team = r.AuthMethod == (int)AuthMethod.LoginAndPassword
                    ? c.W.Teams.FirstOrDefault(t => !t.IsBot && t.AuthMethod == 0 && string.Equals(t.Login, r.Login, StringComparison.OrdinalIgnoreCase)
                        && !string.IsNullOrEmpty(r.Password) && string.Equals(t.Password, r.Password, StringComparison.OrdinalIgnoreCase))
                    : c.W.Teams.FirstOrDefault(t => !t.IsBot && !string.IsNullOrEmpty(r.AuthId) && (t.AuthId == r.AuthId && t.AuthMethod == r.AuthMethod
                        || r.AuthMethod == (int)AuthMethod.Facebook && t.FacebookId == r.AuthId));
                if (team == null)
                    return new AuthResponse { Status = ResponseStatus.AuthenticationError, ErrorMessage = "Wrong login or password." };
                // One session per user: a new login makes the older token stale.
                foreach (var old in c.W.Sessions.Where(s => s.Value == team).Select(s => s.Key).ToList())
                    c.W.Sessions.Remove(old);
                string token = Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(16));
                c.W.Sessions[token] = team;
                return Api.Ok(new AuthResponse { Token = token, UserId = team.UserId, Level = 1 + team.Score / 100, IsAdmin = IsAdmin(team) });
            }, auth: false);

            app.Post<TextRequest>("Authentication/VerifyLogin", (c, r) =>
            {
                if (string.IsNullOrWhiteSpace(r.Text))
                    throw new Refusal("Please enter a name.", ResponseStatus.InvalidRequest);
                if (NameTaken(c.W, r.Text))
                    throw new Refusal($"The name {r.Text} is taken.");
                return Api.Ok(new AuthResponse());
            }, auth: false);

            app.Post<RegisterRequest>("Authentication/Register", (c, r) =>
            {
                if (string.IsNullOrWhiteSpace(r.TeamName))
                    throw new Refusal("Please enter a club name.", ResponseStatus.InvalidRequest);
                if (c.W.Teams.Any(t => string.Equals(t.Name, r.TeamName.Trim(), StringComparison.OrdinalIgnoreCase)))
                    throw new Refusal($"The club name {r.TeamName} is taken.");
                string login = r.Login, password = r.Password;
                if (r.IsGuest)
                {
                    do login = "Guest" + c.W.Rng.Next(100000, 1000000);
                    while (NameTaken(c.W, login));
                    password = new CrypterService().CreateMD5(Convert.ToHexString(RandomNumberGenerator.GetBytes(8)));
                }
                else if (r.AuthMethod == (int)AuthMethod.LoginAndPassword)
                {
                    if (string.IsNullOrWhiteSpace(login) || string.IsNullOrEmpty(password))
                        throw new Refusal("Please enter a name and a password.", ResponseStatus.InvalidRequest);
                    if (NameTaken(c.W, login))
                        throw new Refusal($"The name {login} is taken.");
                }
                else if (string.IsNullOrEmpty(r.AuthId) || c.W.Teams.Any(t => t.AuthId == r.AuthId && t.AuthMethod == r.AuthMethod))
                    throw new Refusal("This account is registered already.");
                var country = c.W.Countries.FirstOrDefault(x => x.Id == r.CountryId) ?? c.W.Countries[0];
                var team = c.W.NewTeam(r.TeamName.Trim(), country, false);
                team.Login = login ?? "Manager" + c.W.Rng.Next(100000, 1000000);
                team.Manager = team.Login;
                team.Password = password;
                team.AuthMethod = r.IsGuest ? 0 : r.AuthMethod;
                team.AuthId = r.AuthId;
                team.Email = r.Email;
                if (r.AuthMethod == (int)AuthMethod.Facebook)
                    team.FacebookId = r.AuthId;
                c.W.JoinLeague(team);
                return Api.Ok(new RegisterResponse { Login = login, Password = password });
            }, auth: false);

            #endregion

            #region Common

            app.Post<RequestObject>("Common/GetCountries", (c, r) => Api.Ok(new CountriesResponse { Countries = c.W.Countries.ToList() }), auth: false);

            app.Post<RequestObject>("Common/GetSeasonInfo", (c, r) =>
            {
                var league = c.W.Leagues[0];
                var last = c.W.Matches.Where(m => m.LeagueId == league.Id).Max(m => m.Date);
                return Api.Ok(new TextResponse { Text = World.D(last.AddDays(1)) });
            }, auth: false);

            #endregion

            #region User

            app.Post<RequestObject>("User/ClaimDailyReward", (c, r) =>
            {
                if (c.Me.LastDailyReward.Date == c.W.Now.Date)
                    return Api.Ok(new ValueResponse());
                c.Me.LastDailyReward = c.W.Now;
                c.Me.Stars += DailyReward;
                return Api.Ok(new ValueResponse { Value = DailyReward });
            });

            // No store purchase is ever credited here, so the purchase count and lifetime value stay 0.
            app.Post<RequestObject>("User/GetHelpshiftUserInfo", (c, r) => Api.Ok(new HelpshiftUserResponse
            {
                UserId = c.Me.UserId, ManagerName = c.Me.Manager, ClubName = c.Me.Name, CreationDate = World.D(c.Me.Created),
                LeagueName = c.W.Leagues.FirstOrDefault(l => l.Id == c.Me.LeagueId)?.Name, UserLevel = 1 + c.Me.Score / 100,
            }));

            app.Post<RequestObject>("User/GetPreferences", (c, r) => Api.Ok(new PreferencesResponse { NotificationSettings = c.Me.Notifications, UserData = UserData(c.Me) }));

            app.Post<PreferencesRequest>("User/SavePreferences", (c, r) =>
            {
                c.Me.Notifications = r.NotificationSettings ?? c.Me.Notifications;
                return Api.Ok();
            });

            app.Post<UpdateUserRequest>("User/UpdateUser", (c, r) =>
            {
                var user = r.UserData ?? throw new Refusal("No user data.", ResponseStatus.InvalidRequest);
                var response = new UpdateUserResponse();
                if (!string.IsNullOrWhiteSpace(user.Name) && user.Name != c.Me.Login)
                {
                    if (NameTaken(c.W, user.Name))
                        throw new Refusal($"The name {user.Name} is taken.");
                    c.Me.Login = c.Me.Manager = user.Name;
                }
                if (!string.IsNullOrEmpty(user.Password))
                    c.Me.Password = user.Password;
                if (!string.IsNullOrWhiteSpace(user.Email))
                {
                    if (string.IsNullOrEmpty(c.Me.Email))
                        response.EmailReward = Reward(c, "Free_Stars_Email");
                    c.Me.Email = user.Email;
                }
                if (!string.IsNullOrWhiteSpace(user.FacebookId))
                {
                    if (string.IsNullOrEmpty(c.Me.FacebookId))
                        response.FacebookReward = Reward(c, "Free_Stars_Facebook");
                    c.Me.FacebookId = user.FacebookId;
                }
                return Api.Ok(response);
            });

            #endregion

            #region Tutorial

            app.Post<RequestObject>("Tutorial/GetTutorial", (c, r) => Api.Ok(new TutorialResponse { CurrentStep = Step(c.Me) }));

            app.Post<RequestObject>("Tutorial/SkipTutorial", (c, r) =>
            {
                c.Me.TutorialStep = -1;
                return Api.Ok(new TutorialResponse());
            });

            app.Post<RequestObject>("Tutorial/FinishTutorialStep", (c, r) =>
            {
                var step = Step(c.Me);
                if (step != null)
                {
                    c.Me.Stars += step.RewardStars;
                    c.Me.TutorialStep = c.Me.TutorialStep + 1 < Tables.Tutorial.Length ? c.Me.TutorialStep + 1 : -1;
                }
                return Api.Ok(new TutorialResponse { CurrentStep = Step(c.Me) });
            });

            app.Post<TutorialRequest>("Tutorial/ResetTutorial", (c, r) =>
            {
                int index = Array.FindIndex(Tables.Tutorial, s => s.Topic == r.TopicID);
                c.Me.TutorialStep = Math.Max(0, index);
                return Api.Ok(new TutorialResponse { CurrentStep = Step(c.Me) });
            });

            #endregion

            #region Chat

            app.Post<RequestObject>("Chat/GetChatHistory", (c, r) =>
            {
                // A message of another sender than the one before (the first of all) shows its sender's name and logo.
                var messages = c.W.Chat.TakeLast(50).ToList();
                return Api.Ok(new ChatData { UserId = c.Me.UserId, Messages = messages.Select((m, i) => Copy(m, c.Me, i == 0 || messages[i - 1].UserId != m.UserId)).ToArray() });
            });

            app.Post<ChatInfo>("Chat/Post", (c, r) =>
            {
                if (string.IsNullOrWhiteSpace(r.Message))
                    throw new Refusal("The message is empty.", ResponseStatus.InvalidRequest);
                var message = new ChatMessage { Id = Guid.NewGuid(), UserId = c.Me.UserId, TeamId = c.Me.Id, Logo = c.Me.Logo, Name = c.Me.Manager, Message = r.Message.Trim(), Date = World.D(c.W.Now) };
                c.W.Chat.Add(message);
                // The hub knows no user: every client gets it and marks its own by the user id.
                c.Send<ChatHub>("Post", c.Me.UserId, Copy(message, null));
                return Api.Ok();
            });

            app.Post<ChatInfo>("Chat/Typing", (c, r) =>
            {
                c.Send<ChatHub>("Typing", c.Me.UserId, c.Me.Manager);
                return Api.Ok();
            });

            #endregion
        }

        /// <summary>The server's setting GALBERIX_ADMINS: login names (comma-separated) whose users get the admin menu.</summary>
        public const string AdminsSetting = "GALBERIX_ADMINS";

        private static bool IsAdmin(Team team) =>
            (Environment.GetEnvironmentVariable(AdminsSetting) ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Any(name => string.Equals(name, team.Login, StringComparison.OrdinalIgnoreCase));

        private static bool NameTaken(World w, string name) =>
            w.Teams.Any(t => !t.IsBot && string.Equals(t.Login, name.Trim(), StringComparison.OrdinalIgnoreCase));

        private static int Reward(Call c, string product)
        {
            int stars = Tables.Products.First(p => p.Identifier == product).GTStars;
            c.Me.Stars += stars;
            return stars;
        }

        public static UserData UserData(Team t) => new UserData
        {
            Name = t.Manager, Score = t.Score, Created = World.D(t.Created), LastActivity = World.D(DateTime.UtcNow), Email = t.Email, FacebookId = t.FacebookId,
            Rank = t.Score >= 500 ? "Professional" : t.Score >= 100 ? "Semi-professional" : "Amateur",
        };

        private static TutorialStep Step(Team t)
        {
            if (t.TutorialStep < 0 || t.TutorialStep >= Tables.Tutorial.Length)
                return null;
            var s = Tables.Tutorial[t.TutorialStep];
            return new TutorialStep
            {
                TopicID = s.Topic, NextTopicID = t.TutorialStep + 1 < Tables.Tutorial.Length ? Tables.Tutorial[t.TutorialStep + 1].Topic : null,
                Title = s.Title, Message = s.Message, CharacterID = s.Control != "" ? null : s.Stars > 0 ? "anna_cheer" : "anna_neutral", ControlID = s.Control, MenuID = s.Menu, TabIndex = s.Tab,
                CanSkip = true, HasReward = s.Stars > 0, RewardStars = s.Stars,
            };
        }

        private static ChatMessage Copy(ChatMessage m, Team me, bool newUser = false) => new ChatMessage
        {
            Id = m.Id, UserId = m.UserId, TeamId = m.TeamId, Logo = m.Logo, Date = m.Date, Name = m.Name, Message = m.Message, IsMine = me != null && m.UserId == me.UserId, IsNewUser = newUser,
        };
    }
}
