// Stand-in for the game's backend (not the real server): the league (api/League), the live match
// (api/Live), the ladder (api/Ladder) and friends with their friendly challenges (api/Friends).
// Tables are worked out from the matches played so far; bots accept every challenge.
using GALBERIX.Core;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json;

namespace GALBERIX.GameServer
{
    internal static class Competition
    {
        public static List<LeagueTeamData> Table(World w, Guid leagueId)
        {
            var league = w.Leagues.First(l => l.Id == leagueId);
            var rows = league.TeamIds.Select(w.Team).Select(t => new LeagueTeamData { Id = t.Id, Name = t.Name, Logo = t.Logo, Country = t.Country.Short, Strength = t.Strength }).ToDictionary(x => x.Id);
            foreach (var m in w.Matches.Where(m => m.LeagueId == leagueId && m.Played))
            {
                foreach (var (id, own, other, home) in new[] { (m.Home, m.HomeScore, m.AwayScore, true), (m.Away, m.AwayScore, m.HomeScore, false) })
                {
                    if (!rows.TryGetValue(id, out var row))
                        continue;
                    void Add(HomeAwayValue v, int n) { if (home) v.Home += n; else v.Away += n; }
                    Add(row.GoalsScored, own);
                    Add(row.GoalsReceived, other);
                    Add(own > other ? row.Wins : own < other ? row.Losses : row.Draws, 1);
                    Add(row.Points, own > other ? 3 : own == other ? 1 : 0);
                }
            }
            return rows.Values.OrderByDescending(x => x.TotalPoints).ThenByDescending(x => x.GoalDifference).ThenByDescending(x => x.GoalsScored.Total).ThenBy(x => x.Name).ToList();
        }

        public static MatchData Data(World w, Match m, Team me)
        {
            Team home = w.Team(m.Home), away = w.Team(m.Away);
            return new MatchData
            {
                Id = m.Id, Date = World.D(m.Date), HomeLogo = home?.Logo, AwayLogo = away?.Logo, HomeName = home?.Name, AwayName = away?.Name,
                MyTeam = m.Home == me.Id ? 1 : m.Away == me.Id ? 2 : 0, HomeScore = m.HomeScore, AwayScore = m.AwayScore,
                HomeCountry = home?.Country.Short, AwayCountry = away?.Country.Short, HomeStrength = home?.Strength ?? 0, AwayStrength = away?.Strength ?? 0,
                HomeTrikot = home?.HomeShirt, AwayTrikot = away?.AwayShirt, IsFriendly = m.Friendly,
                OpponentTeamId = m.Home == me.Id ? m.Away : m.Away == me.Id ? m.Home : Guid.Empty, HasLineup = m.Home == me.Id || m.Away == me.Id,
            };
        }

        public static Guid League(Call c, Guid id) => id == Guid.Empty ? c.Me.LeagueId : c.W.Leagues.FirstOrDefault(l => l.Id == id)?.Id ?? throw new Refusal("No such league.", ResponseStatus.InvalidRequest);
    }

    internal static class CompetitionRoutes
    {
        public const int LadderMatchCost = 20, StaminaCost = 5, LadderWin = 3, LadderLoss = -1;

        public static void Map(WebApplication app)
        {
            #region League and live

            app.Post<IdRequest>("League/GetLeagueTable", (c, r) => Api.Ok(new LeagueTableResponse
            {
                Teams = Competition.Table(c.W, Competition.League(c, r.Id)).Select(x => { x.IsMine = x.Id == c.Me.Id; return x; }).ToList(), Mount = 2, Dismount = 2,
            }));

            app.Post<IdRequest>("League/GetMatches", (c, r) =>
            {
                var id = Competition.League(c, r.Id);
                return Api.Ok(new MatchesResponse
                {
                    Matches = c.W.Matches.Where(m => m.LeagueId == id).OrderBy(m => m.Date).Select(m => Competition.Data(c.W, m, c.Me)).ToList(),
                    HomeTrikot = c.Me.HomeShirt, AwayTrikot = c.Me.AwayShirt,
                });
            });

            app.Post<IdRequest>("League/GetGoalGetters", (c, r) =>
            {
                var league = c.W.Leagues.First(l => l.Id == Competition.League(c, r.Id));
                var players = league.TeamIds.Select(c.W.Team).SelectMany(t => t.Players.Select(p => (Team: t, Player: p)))
                    .Where(x => c.W.PlayerGoals.GetValueOrDefault(x.Player.ID) > 0)
                    .OrderByDescending(x => c.W.PlayerGoals[x.Player.ID]).ThenBy(x => x.Player.Name).Take(20);
                return Api.Ok(new GoalGettersResponse
                {
                    Players = players.Select(x => new GoalGetterData
                    {
                        ID = x.Player.ID, Name = x.Player.Name, Country = x.Player.Country, Head = x.Player.Head, Strength = x.Player.Strength, Talent = x.Player.Talent,
                        Age = x.Player.Age, Position = x.Player.Position, Goals = c.W.PlayerGoals[x.Player.ID], TeamName = x.Team.Name, TeamLogo = x.Team.Logo, IsMine = x.Team == c.Me,
                    }).ToList(),
                });
            });

            app.Post<IdRequest>("Live/GetMatchDetails", (c, r) =>
            {
                // No id: the running match (the user's own, else the one its league keeps running).
                var match = r.Id == Guid.Empty ? c.W.Running(c.Me) : c.W.Matches.FirstOrDefault(m => m.Id == r.Id && m.Played);
                if (match == null)
                    throw new Refusal("No match has been played yet.");
                return Api.Ok(new MatchDetailsResponse { Match = Competition.Data(c.W, match, c.Me), Report = JsonConvert.SerializeObject(Report(c.W, match)).Compress() });
            });

            #endregion

            #region Ladder

            app.Post<IdRequest>("Ladder/GetLadder", (c, r) =>
            {
                if (!c.W.LadderPoints.ContainsKey(c.Me.Id))
                    c.W.LadderPoints[c.Me.Id] = 0;
                return Api.Ok(new LadderResponse
                {
                    LadderId = c.W.LadderId, EndDate = World.D(c.W.Now.Date.AddDays(7 - (int)c.W.Now.DayOfWeek)),
                    Teams = c.W.LadderPoints.Keys.Select(c.W.Team).Where(t => t != null).Select(t => new LadderTeamData
                    {
                        TeamId = t.Id, Name = t.Name, Logo = t.Logo, Country = t.Country.Short, Strength = t.Strength, Points = c.W.LadderPoints[t.Id],
                        GoalsScored = c.W.LadderScored.GetValueOrDefault(t.Id), GoalsReceived = c.W.LadderReceived.GetValueOrDefault(t.Id), IsMine = t == c.Me,
                        Played = c.W.LadderPlayed.Contains((c.Me.Id, t.Id)),
                    }).OrderByDescending(x => x.Points).ThenBy(x => x.Name).ToList(),
                });
            });

            app.Post<LadderChallengeRequest>("Ladder/GetLadderChallenge", (c, r) =>
            {
                var other = Opponent(c, r.TeamId);
                return Api.Ok(new LadderChallengeResponse
                {
                    HomeTeam = Side(c.W, c.Me), AwayTeam = Side(c.W, other), LadderDate = World.D(c.Me.LadderDate),
                    WinPoints = LadderWin, LosePoints = LadderLoss, MatchCost = LadderMatchCost, StaminaCost = StaminaCost,
                });
            });

            app.Post<LadderChallengeRequest>("Ladder/RunMatch", (c, r) =>
            {
                var other = Opponent(c, r.TeamId);
                if (c.W.LadderPlayed.Contains((c.Me.Id, other.Id)))
                    throw new Refusal($"You played {other.Name} in this ladder already.");
                double stamina = Math.Clamp((c.W.Now - c.Me.LadderDate).TotalMinutes, 0, 100);
                if (stamina < LadderMatchCost)
                    throw new Refusal("Not enough stamina.");
                c.Me.LadderDate = c.W.Now.AddMinutes(-stamina + LadderMatchCost);
                int home = c.W.Goals(c.Me.Strength + 3, other.Strength), away = c.W.Goals(other.Strength, c.Me.Strength + 3);
                var minutes = Enumerable.Range(0, home + away).Select(_ => c.W.Rng.Next(1, 91)).OrderBy(m => m).ToList();
                var sides = Enumerable.Repeat(true, home).Concat(Enumerable.Repeat(false, away)).OrderBy(_ => c.W.Rng.Next()).ToList();
                var events = new List<LadderEvent>();
                int h = 0, a = 0;
                for (int i = 0; i < minutes.Count; i++)
                {
                    if (sides[i]) h++; else a++;
                    events.Add(new LadderEvent { Minute = minutes[i], HomeScore = h, AwayScore = a, IsHome = sides[i], Message = $"Goal for {(sides[i] ? c.Me : other).Name}: {h}:{a}" });
                }
                events.Add(new LadderEvent { Minute = 90, HomeScore = h, AwayScore = a, IsHome = true, Message = $"Final whistle: {h}:{a}" });
                c.W.LadderPlayed.Add((c.Me.Id, other.Id));
                c.W.LadderPoints[c.Me.Id] = Math.Max(0, c.W.LadderPoints.GetValueOrDefault(c.Me.Id) + (home > away ? LadderWin : home < away ? LadderLoss : 1));
                c.W.LadderScored[c.Me.Id] = c.W.LadderScored.GetValueOrDefault(c.Me.Id) + home;
                c.W.LadderReceived[c.Me.Id] = c.W.LadderReceived.GetValueOrDefault(c.Me.Id) + away;
                return Api.Ok(new LadderMatchResponse
                {
                    Stamina = World.D(c.Me.LadderDate),
                    MatchReport = new LadderMatchReport
                    {
                        Home = new MatchTeamData { Strength = c.Me.Strength, TeamName = c.Me.Name }, Away = new MatchTeamData { Strength = other.Strength, TeamName = other.Name }, Events = events,
                    },
                });
            });

            app.Post<RequestObject>("Ladder/RestoreStamina", (c, r) =>
            {
                if ((c.W.Now - c.Me.LadderDate).TotalMinutes >= 100)
                    throw new Refusal("Stamina is full.");
                c.PayStars(StaminaCost);
                c.Me.LadderDate = c.W.Now.AddMinutes(-100);
                return Api.Ok(new TextResponse { Text = World.D(c.Me.LadderDate) });
            });

            #endregion

            #region Friends

            app.Post<SearchRequest>("Friends/GetFriends", (c, r) =>
            {
                string[] codes = Languages(r.Language);
                var found = c.W.Teams.Where(t => t != c.Me && (string.IsNullOrWhiteSpace(r.Text) || t.Name.Contains(r.Text.Trim(), StringComparison.OrdinalIgnoreCase) || t.Manager.Contains(r.Text.Trim(), StringComparison.OrdinalIgnoreCase)))
                    .Where(t => codes == null || codes.Contains(t.Country.Short)).OrderBy(t => t.Name).Take(20);
                return Api.Ok(new FriendsResponse { Friends = found.Select(t => Friend(c, t)).ToList() });
            });

            app.Post<RequestObject>("Friends/GetChallenges", (c, r) => Challenges(c));

            app.Post<IdRequest>("Friends/Accept", (c, r) =>
            {
                c.Me.Likes.Add(ClubRoutes.Other(c, r.Id).Id);
                return Friends(c);
            });

            app.Post<IdRequest>("Friends/Decline", (c, r) =>
            {
                var other = ClubRoutes.Other(c, r.Id);
                c.Me.Likes.Remove(other.Id);
                other.Likes.Remove(c.Me.Id);
                return Friends(c);
            });

            app.Post<IdRequest>("Friends/Like", (c, r) =>
            {
                c.Me.Likes.Add(ClubRoutes.Other(c, r.Id).Id);
                return Api.Ok();
            });

            app.Post<IdRequest>("Friends/Unlike", (c, r) =>
            {
                c.Me.Likes.Remove(ClubRoutes.Other(c, r.Id).Id);
                return Api.Ok();
            });

            app.Post<IdRequest>("Friends/SendChallenge", (c, r) =>
            {
                var other = ClubRoutes.Other(c, r.Id);
                if (other == c.Me || !Mutual(c.Me, other))
                    throw new Refusal("Only friends can be challenged.");
                if (Open(c.W, c.Me, other) != null)
                    throw new Refusal($"There is an open challenge with {other.Name}.");
                var challenge = new Challenge { Id = c.W.NewId(), From = c.Me.Id, To = other.Id };
                c.W.Challenges.Add(challenge);
                if (other.IsBot)
                    Book(c.W, challenge);
                return Challenges(c);
            });

            app.Post<ChallengeReplyRequest>("Friends/ReplyChallenge", (c, r) =>
            {
                var challenge = c.W.Challenges.FirstOrDefault(x => x.Id == r.Id && x.To == c.Me.Id && !x.Accepted && !x.Declined)
                    ?? throw new Refusal("The challenge is no longer open.", ResponseStatus.NeedToRefresh);
                if (r.Accept)
                    Book(c.W, challenge);
                else
                    challenge.Declined = true;
                return Challenges(c);
            });

            // A flag is collected with a friend (both like each other) from its country, and one's own.
            app.Post<RequestObject>("Friends/GetFlagCollection", (c, r) => Api.Ok(new FlagCollectionResponse
            {
                Flags = c.W.Countries.Select(x => new CountryCollectionData
                {
                    Country = x.Short, IsCollected = x.Short == c.Me.Country.Short || c.W.Teams.Any(t => t != c.Me && t.Country.Short == x.Short && Mutual(c.Me, t)),
                }).ToList(),
            }));

            #endregion
        }

        private static MatchReportData Report(World w, Match m)
        {
            List<LineUp> Lineup(Guid team) => w.Team(team)?.Players.OrderBy(p => p.GetPositionOrder()).ThenByDescending(p => p.Strength).Take(11).Select(p => new LineUp { Name = p.Name, ShirtNr = p.Shirt }).ToList() ?? new();
            Team home = w.Team(m.Home), away = w.Team(m.Away);
            var events = new List<MatchReportEntryData> { new() { Minute = 1, IsMinuteVisible = true, EventSource = EventSource.System, Message = $"Kick-off: {home?.Name} against {away?.Name}." } };
            int h = 0, a = 0;
            foreach (var goal in m.Goals)
            {
                if (goal.Home) h++; else a++;
                string scorer = (goal.Home ? home : away)?.Players.FirstOrDefault(p => p.ID == goal.Player)?.Name;
                events.Add(new MatchReportEntryData
                {
                    Minute = goal.Minute, IsMinuteVisible = true, HomeTeamGoals = h, AwayTeamGoals = a, Type = goal.Home ? EventType.GoalTo : EventType.GoalAway,
                    EventSource = goal.Home ? EventSource.Home : EventSource.Away, Message = $"Goal! {scorer} scores for {(goal.Home ? home : away)?.Name}: {h}:{a}.",
                });
            }
            events.Add(new MatchReportEntryData { Minute = 90, Type = EventType.Statistic, EventSource = EventSource.System, Message = $"Strength {home?.Strength} : {away?.Strength}", HomeTeamGoals = m.HomeScore, AwayTeamGoals = m.AwayScore });
            events.Add(new MatchReportEntryData { Minute = 90, Second = 30, Type = EventType.End, IsMinuteVisible = true, EventSource = EventSource.System, Message = $"Final whistle: {m.HomeScore}:{m.AwayScore}.", HomeTeamGoals = m.HomeScore, AwayTeamGoals = m.AwayScore });
            return new MatchReportData { HomeLineUp = Lineup(m.Home), AwayLineUp = Lineup(m.Away), MatchEvents = events };
        }

        private static Team Opponent(Call c, Guid id)
        {
            var t = c.W.Team(id);
            if (t == null || t == c.Me || !c.W.LadderPoints.ContainsKey(id))
                throw new Refusal("This team is not in the ladder.", ResponseStatus.InvalidRequest);
            return t;
        }

        private static LadderChallengeTeam Side(World w, Team t) => new()
        {
            Name = t.Name, Logo = t.Logo, Trikot = t.HomeShirt, Strength = t.Strength, Scheme = "4-4-2", Tactics = w.Tactics.FirstOrDefault(x => x.ID == t.TacticId)?.Name,
        };

        private static string[] Languages(string language) => language switch
        {
            null or "" => null,
            "en" => new[] { "gb", "us" },
            "es" => new[] { "es", "ar" },
            "pt" => new[] { "pt", "br" },
            "de" => new[] { "de", "at", "ch" },
            _ => new[] { language },
        };

        private static bool Mutual(Team a, Team b) => a.Likes.Contains(b.Id) && b.Likes.Contains(a.Id);

        private static Challenge Open(World w, Team a, Team b) =>
            w.Challenges.LastOrDefault(x => ((x.From == a.Id && x.To == b.Id) || (x.From == b.Id && x.To == a.Id)) && !x.Declined && (x.Match == null || !x.Match.Played));

        private static void Book(World w, Challenge challenge)
        {
            challenge.Accepted = true;
            challenge.Match = new Match { Id = w.NewId(), Home = challenge.From, Away = challenge.To, Friendly = true, Date = w.Now.Date.AddDays(1).AddHours(12) };
            w.Matches.Add(challenge.Match);
        }

        private static FriendData Friend(Call c, Team t)
        {
            var open = Open(c.W, c.Me, t);
            var last = c.W.Challenges.LastOrDefault(x => (x.From == t.Id && x.To == c.Me.Id) || (x.From == c.Me.Id && x.To == t.Id));
            int status = !Mutual(c.Me, t) ? 2
                : open == null ? (last?.Declined == true ? 6 : 1)
                : open.Accepted ? 5
                : open.From == c.Me.Id ? 4 : 3;
            return new FriendData
            {
                TeamId = t.Id, TeamName = t.Name, TeamLogo = t.Logo, Country = t.Country.Short, Strength = t.Strength, UserName = t.Manager,
                MyLike = c.Me.Likes.Contains(t.Id), LikesMe = t.Likes.Contains(c.Me.Id), ChallengeId = open?.Id ?? Guid.Empty, ChallengeStatus = status,
            };
        }

        private static List<FriendData> FriendList(Call c) =>
            c.W.Teams.Where(t => t != c.Me && (c.Me.Likes.Contains(t.Id) || t.Likes.Contains(c.Me.Id))).Select(t => Friend(c, t)).ToList();

        private static FriendsResponse Friends(Call c) => Api.Ok(new FriendsResponse { Friends = FriendList(c) });

        private static ChallengesResponse Challenges(Call c)
        {
            var challenges = c.W.Challenges.Where(x => x.From == c.Me.Id || x.To == c.Me.Id).Select(x =>
            {
                Team home = c.W.Team(x.From), away = c.W.Team(x.To);
                return new ChallengeData
                {
                    Id = x.Id, Date = World.D(x.Match?.Date ?? c.W.Now), HomeLogo = home?.Logo, AwayLogo = away?.Logo, HomeName = home?.Name, AwayName = away?.Name,
                    MyTeam = x.From == c.Me.Id ? 1 : 2, HomeScore = x.Match?.HomeScore ?? -1, AwayScore = x.Match?.AwayScore ?? -1, HomeCountry = home?.Country.Short,
                    AwayCountry = away?.Country.Short, IsFriendly = true, OpponentTeamId = x.From == c.Me.Id ? x.To : x.From,
                    IsAccepted = x.Accepted, IsDeclined = x.Declined, MatchId = x.Match?.Id ?? Guid.Empty, MatchDate = x.Match == null ? null : World.D(x.Match.Date),
                };
            }).ToList();
            return Api.Ok(new ChallengesResponse { Challenges = challenges, Friends = FriendList(c), MatchDate = World.D(c.W.Now.Date.AddDays(1).AddHours(12)), EndDate = World.D(c.W.Now.Date.AddDays(1)) });
        }
    }
}
