// Stand-in for the game's backend (not the real server): the in-memory game state. It is seeded at
// start from Tables.cs with a seeded random generator, and every change made through the routes
// stays in it until the process ends. Tick() lets time pass: due matches are played, constructions
// finish, auctions end.
using GALBERIX.Core;

namespace GALBERIX.GameServer
{
    public class Team
    {
        public Guid Id, UserId, LeagueId;
        public string Name, Manager, Login, Password, AuthId, Email, FacebookId, Logo, HomeShirt, AwayShirt, StadiumName;
        public int AuthMethod;
        public bool IsBot;
        public CountryData Country;
        public DateTime Created;
        public long Money;
        public int Stars, Medipacks, Fans, Score;
        public decimal Grass = 80;
        public List<SquadPlayerData> Players = new();
        public List<BuildingData> Buildings = new();
        public SponsorData MainSponsor, SecondSponsor;
        public List<MailData> Mails = new();
        public List<(DateTime Day, FinanceData Booking)> Bookings = new();
        public List<FinanceHistoryData> History = new();
        public HashSet<Guid> Equipment = new(), Likes = new(), Favorites = new();
        public int TutorialStep = -1;
        public DateTime LastDailyReward, NextScouting, NextPremiumScouting, LadderDate;
        public List<SquadPlayerData> Scouted = new();
        public Guid TacticId;
        public Dictionary<Guid, MatchFormationData> Lineups = new();
        public int TrainingMain, TrainingSub;
        public DateTime TrainingChanged, TacticSince;
        public Dictionary<Guid, int> TacticLevels = new();
        public List<TrainingCampItem> Camps = new();
        public Dictionary<Guid, (int Skill, decimal Change, DateTime End)> Trainings = new();
        public NotificationSettings Notifications = new() { System = true, MatchResults = true, LineupIncomplete = true, FriendInvite = true, FriendlyMatch = true, AuctionOverbid = true, IneffectiveTraining = true };

        public decimal Strength => Players.Count == 0 ? 0 : Math.Round(Players.OrderByDescending(p => p.Strength).Take(11).Average(p => p.Strength), 1);
        public long MarketValue => Players.Sum(p => p.MarketValue);
        public int Capacity => Buildings.Where(b => b.EffectName == "Places").Sum(b => b.CurrentValue);
    }

    public class League
    {
        public Guid Id;
        public string Name;
        public int Season = 1;
        public DateTime Start;
        public List<Guid> TeamIds = new();
        /// <summary>The friendly the league keeps running for the Live screen.</summary>
        public Guid Running;
    }

    public class Match
    {
        public Guid Id, LeagueId, Home, Away;
        public DateTime Date;
        public int Matchday, HomeScore = -1, AwayScore = -1;
        public bool Friendly;
        public List<(int Minute, Guid Player, bool Home)> Goals = new();
        public bool Played => HomeScore >= 0;
    }

    public class Lot
    {
        public Guid Id, SellerId, BidTeamId;
        public SquadPlayerData Player;
        public decimal Offer, Bid;
        public DateTime End;
        public decimal Increment => Math.Max(1000, Math.Round(Math.Max(Bid, Offer) * 0.05m / 1000) * 1000);
        public decimal NextBid => Bid == 0 ? Offer : Bid + Increment;
    }

    public class Challenge
    {
        public Guid Id, From, To;
        public bool Accepted, Declined;
        public Match Match;
    }

    public class World
    {
        public readonly object Sync = new();
        public readonly Random Rng;
        public readonly List<CountryData> Countries = new();
        public readonly List<EquipmentData> Shirts = new(), Emblems = new();
        public readonly List<Team> Teams = new();
        public readonly Dictionary<string, Team> Sessions = new();
        public readonly List<League> Leagues = new();
        public readonly List<Match> Matches = new();
        public readonly List<Lot> Lots = new();
        public readonly List<Challenge> Challenges = new();
        public readonly List<ChatMessage> Chat = new();
        public readonly Dictionary<Guid, int> LadderPoints = new(), LadderScored = new(), LadderReceived = new();
        public readonly HashSet<(Guid Team, Guid Opponent)> LadderPlayed = new();
        public readonly Dictionary<Guid, int> PlayerGoals = new(), PlayerMatches = new(), PlayerCards = new();
        public readonly Guid LadderId;
        public readonly List<TacticData> Tactics = new();
        public DateTime Now => DateTime.UtcNow;

        public const int TeamsPerLeague = 10;
        /// <summary>How long a match is live: 90 minutes and the time after the final whistle the client allows.</summary>
        public const int LiveMinutes = 95;

        public World(int seed)
        {
            Rng = new Random(seed);
            foreach (var (name, code) in Tables.Countries)
                Countries.Add(new CountryData { Id = NewId(), Name = name, Short = code });
            foreach (var (image, cost) in Tables.Shirts)
                Shirts.Add(new EquipmentData { Id = NewId(), Image = image, Cost = cost });
            foreach (var (image, cost) in Tables.Emblems)
                Emblems.Add(new EquipmentData { Id = NewId(), Image = image, Cost = cost });
            LadderId = NewId();
            foreach (var name in Tables.Tactics)
                Tactics.Add(new TacticData { ID = NewId(), Name = name });
            NewLeague();
            NewLeague();
            foreach (var bot in Teams.Take(12))
                LadderPoints[bot.Id] = Rng.Next(0, 40);
            for (int i = 0; i < 12; i++)
            {
                var seller = Pick(Teams);
                var player = NewPlayer(seller.Country, Rng.Next(7), 0);
                AddLot(seller.Id, player, player.MarketValue * 0.8m, Now.AddHours(Rng.Next(1, 48)).AddMinutes(Rng.Next(60)));
            }
            for (int i = 0; i < 8; i++)
            {
                var bot = Pick(Teams);
                Chat.Add(new ChatMessage { Id = NewId(), UserId = bot.UserId, TeamId = bot.Id, Logo = bot.Logo, Name = bot.Manager, Message = Tables.ChatLines[i], Date = D(Now.AddHours(-30 + i * 4)) });
            }
            Tick();
        }

        public static string D(DateTime date) => date.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'Z'");

        public Guid NewId()
        {
            var bytes = new byte[16];
            Rng.NextBytes(bytes);
            return new Guid(bytes);
        }

        public T Pick<T>(IList<T> list) => list[Rng.Next(list.Count)];

        public Team Team(Guid id) => Teams.FirstOrDefault(t => t.Id == id);

        public string PersonName() => $"{Pick(Tables.FirstNames)} {Pick(Tables.LastNames)}";

        #region Making things

        private League NewLeague()
        {
            var league = new League { Id = NewId(), Name = $"League {Leagues.Count + 1}", Start = Now.Date.AddDays(-9).AddHours(18) };
            Leagues.Add(league);
            for (int i = 0; i < TeamsPerLeague; i++)
            {
                var bot = NewTeam(NameClub(), Pick(Countries), true);
                bot.LeagueId = league.Id;
                league.TeamIds.Add(bot.Id);
            }
            Fixtures(league);
            return league;
        }

        /// <summary>A double round robin: each team meets each other at home and away, one matchday a day.</summary>
        private void Fixtures(League league)
        {
            var ids = league.TeamIds.ToList();
            int n = ids.Count;
            for (int round = 0; round < (n - 1) * 2; round++)
            {
                for (int i = 0; i < n / 2; i++)
                {
                    int a = (round + i) % (n - 1), b = (round + n - 1 - i) % (n - 1);
                    if (i == 0) b = n - 1;
                    bool swap = round >= n - 1;
                    Matches.Add(new Match { Id = NewId(), LeagueId = league.Id, Matchday = round + 1, Date = league.Start.AddDays(round), Home = ids[swap ? b : a], Away = ids[swap ? a : b] });
                }
            }
        }

        private string NameClub()
        {
            string name;
            do name = string.Format(Pick(Tables.ClubPatterns), Pick(Tables.Cities));
            while (Teams.Any(t => t.Name == name));
            return name;
        }

        public Team NewTeam(string name, CountryData country, bool bot)
        {
            var t = new Team
            {
                Id = NewId(), UserId = NewId(), Name = name, Manager = PersonName(), IsBot = bot, Country = country,
                Created = Now.AddDays(bot ? -Rng.Next(30, 900) : 0), Logo = bot ? Pick(Emblems).Image : Emblems[0].Image, HomeShirt = Shirts[0].Image, AwayShirt = Shirts[1].Image,
                StadiumName = name.Replace("FC ", "") + " Arena", Money = 250000, Stars = 50, Medipacks = 5, Fans = Rng.Next(800, 5000),
                LadderDate = Now.AddMinutes(-100), TacticId = Tactics[0].ID,
            };
            int[] positions = { 0, 0, 1, 1, 2, 2, 1, 2, 3, 3, 4, 4, 3, 4, 5, 5, 6, 6, 3, 1 };
            for (int i = 0; i < positions.Length; i++)
            {
                var p = NewPlayer(Rng.Next(3) == 0 ? Pick(Countries) : country, positions[i], i + 1);
                if (i % 7 == 3) p.EndDate = D(Now.AddDays(Rng.Next(2, 20)));
                if (i % 9 == 5) p.Injured = Rng.Next(1, 4);
                t.Players.Add(p);
            }
            foreach (var (id, bname, effect, max, start, cost) in Tables.Buildings)
            {
                // Bots have built no parking (their levels draw nothing from the seeded generator).
                var b = new BuildingData { Id = id, Name = bname, Description = $"{bname} of {t.StadiumName}", EffectName = effect, MaxValue = max, CurrentValue = bot && effect != "Parking" ? Math.Min(max, start + Rng.Next(0, 3) * (effect == "Places" ? max / 10 : 1)) : start };
                Price(b, cost);
                t.Buildings.Add(b);
            }
            t.Equipment.UnionWith(new[] { Shirts[0].Id, Shirts[1].Id, Emblems[0].Id, Emblems[1].Id, Emblems.First(e => e.Image == t.Logo).Id });
            if (!bot)
                SeedOwnTeam(t);
            Teams.Add(t);
            return t;
        }

        public static void Price(BuildingData b, int baseCost)
        {
            bool places = b.EffectName == "Places";
            int level = places ? 1 : b.CurrentValue + 1;
            b.UpgradeCost = baseCost * level;
            b.UpgradeCostPremium = places ? Math.Max(1, baseCost / 40m) : 10 + 5 * b.CurrentValue;
            b.Duration = places ? 0.05m : 60 * level;
            b.Capacity = places ? 1 : 0;
            // A parking building gives a space a level for each 100 € of its base cost.
            int step = b.EffectName == "Parking" ? baseCost / 100 : 1500;
            b.Profit = places ? baseCost / 10m : step * b.CurrentValue;
            b.ProfitIncrease = places ? baseCost / 10m : step;
            b.ProfitSign = b.EffectName == "Income" ? "€" : b.EffectName == "Parking" ? " spaces" : "";
            b.DailyCost = places ? 0.1m : 400 * b.CurrentValue;
            b.DailyCostIncrease = places ? 0.1m : 400;
        }

        public static int FreeShirt(Team t) => Enumerable.Range(1, 99).First(n => t.Players.All(p => p.Shirt != n));

        public SquadPlayerData NewPlayer(CountryData country, int position, int shirt)
        {
            decimal strength = Math.Round(30 + (decimal)Rng.NextDouble() * 45, 1);
            var skills = Enumerable.Range(0, 14).Select(_ => Math.Round(Math.Max(5, strength + (decimal)(Rng.NextDouble() * 30 - 20)), 1)).ToArray();
            var p = new SquadPlayerData
            {
                ID = NewId(), Name = PersonName(), Country = country.Short, Head = $"head{Rng.Next(1, 21):00}", Strength = strength, Talent = Rng.Next(1, 6),
                Age = Rng.Next(18, 35), Position = position, EndDate = D(Now.AddDays(Rng.Next(40, 400))), Shirt = shirt, Origin = country.Name,
                HasContract = true, Skills = skills,
            };
            p.Skills[p.GetMainSkillIndex()] = Math.Min(100, strength + 10);
            p.ShirtName = p.Name.Split(' ')[1];
            Value(p);
            return p;
        }

        public static void Value(SquadPlayerData p)
        {
            p.MarketValue = (long)(p.Strength * p.Strength * 60 * (1 + p.Talent / 10m) * (p.Age < 24 ? 1.3m : p.Age > 30 ? 0.7m : 1));
            p.Salary = Math.Round(p.MarketValue / 100m / 100) * 100;
            p.SellPrice = Math.Round(p.MarketValue * 0.6m);
            p.TransfermarketFee = Math.Round(p.MarketValue * 0.02m);
            p.TransfermarketMinOffer = Math.Round(p.MarketValue * 0.5m);
            p.TransfermarketMaxOffer = p.MarketValue * 2;
            p.TransfermarketMaxHours = 72;
            p.SliderMaxUpgradeStrength = (double)Math.Min(100, p.Strength + (p.IsUpgraded ? 0 : 10));
        }

        private void SeedOwnTeam(Team t)
        {
            t.TutorialStep = 0;
            t.MainSponsor = NewSponsor(60000);
            t.SecondSponsor = NewSponsor(20000);
            (Guid Type, string Sender, string Subject, string Text)[] mails =
            {
                (Guids.MailType_Chairman, "Chairman", "Welcome to the club", $"Welcome to {t.Name}! The board expects a place in the upper half of the table."),
                (Guids.MailType_AssistantManager, "Assistant manager", "The squad", "I had a look at the squad. Some contracts end soon, and a few players are injured."),
                (Guids.MailType_Administration, "Administration", "Stadium", $"{t.StadiumName} is ready for the season. More places mean more income."),
                (Guids.MailType_TeamGT, "The game team", "Have fun", "Good luck with your new club!"),
            };
            for (int i = 0; i < mails.Length; i++)
                t.Mails.Add(new MailData { Id = NewId(), Date = D(Now.AddMinutes(-i * 30)), Sender = mails[i].Sender, SenderType = i, Subject = mails[i].Subject, Message = mails[i].Text.Compress(), IsNew = i > 0 });
            long balance = t.Money;
            for (int day = 1; day <= 14; day++)
            {
                decimal income = 20000 + Rng.Next(0, 30000), outcome = 15000 + Rng.Next(0, 25000);
                t.History.Add(new FinanceHistoryData { Date = Now.Date.AddDays(-day), Income = income, Outcome = outcome, Balance = balance });
                balance -= (long)(income - outcome);
            }
            t.History.Reverse();
            Book(t, Now.Date.AddDays(-1), "Tickets", "Match day tickets", true, 18000 + Rng.Next(5000));
            Book(t, Now.Date.AddDays(-1), "Salaries", "Player salaries", false, (int)t.Players.Sum(p => p.Salary) / 30);
            Book(t, Now.Date, "Sponsor", "Sponsor bonus", true, 5000);
            Book(t, Now.Date, "Stadium", "Stadium upkeep", false, 2500);
            for (int i = 0; i < 2; i++)
            {
                var p = NewPlayer(Pick(Countries), Rng.Next(7), 0);
                p.EndDate = D(Now.AddHours(24 + i * 12));
                t.Scouted.Add(p);
            }
        }

        public SponsorData NewSponsor(long amount)
        {
            long Vary(long v) => v * Rng.Next(85, 116) / 100;
            return new SponsorData
            {
                OfferId = NewId(), Name = $"{Pick(Tables.SponsorFirst)} {Pick(Tables.SponsorSecond)}", Description = "Pays per home match, per win and for the season.",
                Date = D(Now.AddDays(1)), Stars = 5, Amounts = new[] { amount, amount / 2, amount * 10 }.Select(a => new OfferData { Current = Vary(a) }).ToArray(),
            };
        }

        public void Book(Team t, DateTime day, string type, string text, bool earning, long value)
        {
            t.Bookings.Add((day.Date, new FinanceData { BookingType = type, Description = text, IsEarning = earning, Value = (int)value }));
        }

        public void AddLot(Guid seller, SquadPlayerData player, decimal offer, DateTime end)
        {
            Lots.Add(new Lot { Id = NewId(), SellerId = seller, Player = player, Offer = Math.Max(1000, Math.Round(offer / 1000) * 1000), End = end });
        }

        /// <summary>
        /// A registered team takes the place of a bot in a league (its fixtures too) and joins the ladder.
        /// </summary>
        public void JoinLeague(Team t)
        {
            var league = Leagues.FirstOrDefault(l => l.TeamIds.Any(id => Team(id).IsBot)) ?? NewLeague();
            var bot = league.TeamIds.Select(Team).First(x => x.IsBot);
            league.TeamIds[league.TeamIds.IndexOf(bot.Id)] = t.Id;
            t.LeagueId = league.Id;
            foreach (var m in Matches.Where(m => m.LeagueId == league.Id))
            {
                if (m.Home == bot.Id) m.Home = t.Id;
                if (m.Away == bot.Id) m.Away = t.Id;
                m.Goals.RemoveAll(g => bot.Players.Any(p => p.ID == g.Player));
            }
            Teams.Remove(bot);
            LadderPoints.Remove(bot.Id);
            LadderPoints[t.Id] = 0;
            Lots.RemoveAll(l => l.SellerId == bot.Id);
            // Friends: two mutual friends, one who asked and one asked; one friend challenges, one friendly was played.
            var others = Teams.Where(x => x.IsBot).OrderBy(_ => Rng.Next()).Take(4).ToList();
            for (int i = 0; i < others.Count; i++)
            {
                if (i != 2) t.Likes.Add(others[i].Id);
                if (i != 3) others[i].Likes.Add(t.Id);
            }
            Challenges.Add(new Challenge { Id = NewId(), From = others[0].Id, To = t.Id });
            var played = new Challenge { Id = NewId(), From = t.Id, To = others[1].Id, Accepted = true };
            played.Match = new Match { Id = NewId(), Home = t.Id, Away = others[1].Id, Friendly = true, Date = Now.Date.AddHours(-12) };
            Matches.Add(played.Match);
            Challenges.Add(played);
        }

        #endregion

        #region Time passing

        public void Tick()
        {
            foreach (var m in Matches.Where(m => !m.Played && m.Date <= Now).ToList())
                Play(m);
            // A league whose season is over starts the next one the day after its last match day.
            foreach (var league in Leagues.Where(l => Matches.Where(m => m.LeagueId == l.Id).All(m => m.Played && m.Date.AddDays(1) <= Now)).ToList())
            {
                Matches.RemoveAll(m => m.LeagueId == league.Id);
                foreach (var p in league.TeamIds.Select(Team).Where(t => t != null).SelectMany(t => t.Players))
                    PlayerGoals.Remove(p.ID);
                league.Season++;
                league.Start = Now.Date.AddDays(Now.Hour < 18 ? 0 : 1).AddHours(18);
                Fixtures(league);
            }
            foreach (var t in Teams.Where(t => !t.IsBot))
            {
                foreach (var b in t.Buildings.Where(b => b.IsUnderConstruction && b.BuildEnd.ParseToDate() <= Now))
                    Finish(b);
            }
            foreach (var lot in Lots.Where(l => l.End <= Now).ToList())
                Settle(lot);
        }

        public void Finish(BuildingData b)
        {
            b.CurrentValue = b.NewValue;
            b.IsUnderConstruction = false;
            b.BuildEnd = null;
            b.TotalBuildSeconds = 0;
            Price(b, Tables.Buildings.First(x => x.Id == b.Id).Cost);
        }

        public void Play(Match m)
        {
            Team home = Team(m.Home), away = Team(m.Away);
            if (home == null || away == null)
                return;
            m.HomeScore = Goals(home.Strength + 3, away.Strength);
            m.AwayScore = Goals(away.Strength, home.Strength + 3);
            foreach (var (team, count, isHome) in new[] { (home, m.HomeScore, true), (away, m.AwayScore, false) })
            {
                var field = team.Players.Where(p => p.Position > 0).ToList();
                for (int i = 0; i < count; i++)
                {
                    var scorer = field.OrderByDescending(p => p.Position * 10 + Rng.Next(40)).First();
                    m.Goals.Add((Rng.Next(1, 91), scorer.ID, isHome));
                    if (!m.Friendly)
                        PlayerGoals[scorer.ID] = PlayerGoals.GetValueOrDefault(scorer.ID) + 1;
                }
                foreach (var p in team.Players.OrderByDescending(p => p.Strength).Take(11))
                    PlayerMatches[p.ID] = PlayerMatches.GetValueOrDefault(p.ID) + 1;
            }
            m.Goals.Sort((a, b) => a.Minute.CompareTo(b.Minute));
            if (!home.IsBot && !m.Friendly)
            {
                long tickets = Math.Min(home.Capacity, home.Fans * 3) * 12L;
                home.Money += tickets;
                Book(home, m.Date, "Tickets", $"Match against {away.Name}", true, tickets);
            }
        }

        /// <summary>
        /// The match the Live screen shows a team: its own match (league or friendly) that kicked off
        /// less than <see cref="LiveMinutes"/> ago; else the one its league keeps running, a friendly
        /// of two other teams of the league that kicks off whenever the last one is over. A match is
        /// played at kick-off; the client reveals its report minute by minute.
        /// </summary>
        public Match Running(Team t)
        {
            bool live(Match m) => m != null && m.Played && m.Date <= Now && Now < m.Date.AddMinutes(LiveMinutes);
            var own = Matches.Where(m => (m.Home == t.Id || m.Away == t.Id) && live(m)).OrderBy(m => m.Date).LastOrDefault();
            if (own != null)
                return own;
            var league = Leagues.FirstOrDefault(l => l.Id == t.LeagueId);
            if (league == null)
                return null;
            var running = Matches.FirstOrDefault(m => m.Id == league.Running);
            if (!live(running))
            {
                var two = league.TeamIds.Where(id => id != t.Id).OrderBy(_ => Rng.Next()).Take(2).ToList();
                running = new Match { Id = NewId(), Home = two[0], Away = two[1], Friendly = true, Date = Now };
                Matches.Add(running);
                Play(running);
                league.Running = running.Id;
            }
            return running;
        }

        public int Goals(decimal own, decimal other)
        {
            double mean = Math.Clamp(1.4 + (double)(own - other) / 15, 0.2, 4);
            // Poisson draw (Knuth): multiply uniforms until the product falls below e^-mean.
            int goals = 0;
            double limit = Math.Exp(-mean), product = Rng.NextDouble();
            while (product > limit && goals < 9)
            {
                product *= Rng.NextDouble();
                goals++;
            }
            return goals;
        }

        private void Settle(Lot lot)
        {
            Lots.Remove(lot);
            Team seller = Team(lot.SellerId), buyer = Team(lot.BidTeamId);
            // A player on the market stays in the seller's squad until the auction is won.
            lot.Player.IsForSale = false;
            // The buyer paid its bid when it bid (Transfermarket/PlaceBid).
            if (buyer == null)
                return;
            seller?.Players.Remove(lot.Player);
            lot.Player.Shirt = FreeShirt(buyer);
            buyer.Players.Add(lot.Player);
            if (seller != null)
            {
                seller.Money += (long)lot.Bid;
                Book(seller, Now, "Transfers", $"Sold {lot.Player.Name}", true, (long)lot.Bid);
            }
        }

        #endregion
    }
}
