// Stand-in for the game's backend (not the real server): the club (api/Team), its sponsors
// (api/Sponsor) and the shop (api/Purchase). Store purchases are never credited: no payment
// provider reports to this server, so VerifyPurchase knows no paid order and refuses each one.
using GALBERIX.Core;
using Microsoft.AspNetCore.Builder;

namespace GALBERIX.GameServer
{
    internal static class ClubRoutes
    {
        public const int RenameTeamCost = 20, NegotiateCost = 5;

        public static void Map(WebApplication app)
        {
            #region Team

            app.Post<IdRequest>("Team/GetTeamInfo", (c, r) => Api.Ok(new TeamDataResponse { TeamData = TeamData(c.W, Other(c, r.Id), new TeamData()) }));

            app.Post<RequestObject>("Team/GetMyTeamInfo", (c, r) => Api.Ok(new TeamDataResponse { TeamData = TeamData(c.W, c.Me, new TeamData()) }));

            app.Post<RequestObject>("Team/GetMyTeamExtendedInfo", (c, r) =>
            {
                var league = c.W.Leagues.First(l => l.Id == c.Me.LeagueId);
                var mine = c.W.Matches.Where(m => m.LeagueId == league.Id && (m.Home == c.Me.Id || m.Away == c.Me.Id)).OrderBy(m => m.Date).ToList();
                var last = mine.LastOrDefault(m => m.Played);
                var next = mine.FirstOrDefault(m => !m.Played);
                var data = (ExtendedTeamData)TeamData(c.W, c.Me, new ExtendedTeamData());
                var played = mine.Where(m => m.Played).ToList();
                data.LeaguePosition = Competition.Table(c.W, league.Id).FindIndex(x => x.Id == c.Me.Id) + 1;
                data.StadiumSize = c.Me.Capacity;
                data.PlayersCount = c.Me.Players.Count;
                data.Wins = played.Count(m => Diff(m, c.Me.Id) > 0);
                data.Losses = played.Count(m => Diff(m, c.Me.Id) < 0);
                data.BestVictory = Score(played.Where(m => Diff(m, c.Me.Id) > 0).OrderByDescending(m => Diff(m, c.Me.Id)).FirstOrDefault());
                data.WorstDefeat = Score(played.Where(m => Diff(m, c.Me.Id) < 0).OrderBy(m => Diff(m, c.Me.Id)).FirstOrDefault());
                return Api.Ok(new ExtendedTeamDataResponse
                {
                    TeamData = data, News = News(c.W, c.Me), Season = league.Season, Matchday = last?.Matchday ?? 0, SeasonStartDate = World.D(league.Start),
                    RenameTeamCost = RenameTeamCost, LastMatch = last == null ? null : Competition.Data(c.W, last, c.Me), NextMatch = next == null ? null : Competition.Data(c.W, next, c.Me),
                });
            });

            app.Post<IdRequest>("Team/GetClubNews", (c, r) => Api.Ok(new ClubNewsResponse { News = News(c.W, r.Id == Guid.Empty ? c.Me : Other(c, r.Id)) }));

            app.Post<RequestObject>("Team/GetMyResources", (c, r) => Api.Ok(new ResourcesResponse { Money = c.Me.Money, GTStars = c.Me.Stars, Medipacks = c.Me.Medipacks }));

            app.Post<RequestObject>("Team/GetMyMail", (c, r) => Api.Ok(new MailResponse { Mails = c.Me.Mails.OrderByDescending(m => m.Date).ToList() }));

            app.Post<IdRequest>("Team/MarkAsRead", (c, r) =>
            {
                Mail(c, r.Id).IsNew = false;
                return Api.Ok();
            });

            app.Post<RequestObject>("Team/MarkAllAsRead", (c, r) =>
            {
                c.Me.Mails.ForEach(m => m.IsNew = false);
                return Api.Ok();
            });

            app.Post<IdRequest>("Team/DeleteMail", (c, r) =>
            {
                c.Me.Mails.Remove(Mail(c, r.Id));
                return Api.Ok();
            });

            app.Post<RequestObject>("Team/DeleteAllRead", (c, r) =>
            {
                c.Me.Mails.RemoveAll(m => !m.IsNew);
                return Api.Ok();
            });

            app.Post<RequestObject>("Team/GetAccomplishments", (c, r) => Api.Ok(new AccomplishmentsResponse { Accomplishments = Accomplishments(c.W, c.Me) }));

            app.Post<RequestObject>("Team/GetFinanceHistory", (c, r) =>
            {
                var today = c.Me.Bookings.Where(b => b.Day == c.W.Now.Date).Select(b => b.Booking).ToList();
                var history = c.Me.History.ToList();
                history.Add(new FinanceHistoryData { Date = c.W.Now.Date, Income = today.Where(b => b.IsEarning).Sum(b => b.Value), Outcome = today.Where(b => !b.IsEarning).Sum(b => b.Value), Balance = c.Me.Money });
                return Api.Ok(new FinanceHistoryResponse { FinanceHistory = history });
            });

            app.Post<RequestObject>("Team/GetFinances", (c, r) => Api.Ok(new FinancesResponse
            {
                Today = World.D(c.W.Now.Date), Yesterday = World.D(c.W.Now.Date.AddDays(-1)),
                Todays = c.Me.Bookings.Where(b => b.Day == c.W.Now.Date).Select(b => b.Booking).ToList(),
                Yesterdays = c.Me.Bookings.Where(b => b.Day == c.W.Now.Date.AddDays(-1)).Select(b => b.Booking).ToList(),
            }));

            app.Post<RenameRequest>("Team/ChangeTeamName", (c, r) =>
            {
                string name = r.Name?.Trim();
                if (string.IsNullOrEmpty(name))
                    throw new Refusal("Please enter a club name.", ResponseStatus.InvalidRequest);
                if (c.W.Teams.Any(t => t != c.Me && string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase)))
                    throw new Refusal($"The club name {name} is taken.");
                c.PayStars(RenameTeamCost);
                c.Me.Name = name;
                return Api.Ok();
            });

            #endregion

            #region Sponsor

            app.Post<RequestObject>("Sponsor/GetSponsors", (c, r) => Api.Ok(new SponsorsResponse { Main = c.Me.MainSponsor, Secondary = c.Me.SecondSponsor, NegotiateCost = NegotiateCost, ManagerName = c.Me.Manager }));

            app.Post<IdRequest>("Sponsor/Accept", (c, r) =>
            {
                var sponsor = Sponsor(c, r.Id);
                if (!sponsor.Accepted)
                {
                    var league = c.W.Leagues.First(l => l.Id == c.Me.LeagueId);
                    sponsor.Accepted = true;
                    sponsor.Date = World.D(c.W.Matches.Where(m => m.LeagueId == league.Id).Max(m => m.Date).AddDays(1));
                    c.Me.Stars += sponsor.Stars;
                    c.Me.Money += sponsor.Amounts[0].Current;
                    c.W.Book(c.Me, c.W.Now, "Sponsor", $"Contract with {sponsor.Name}", true, sponsor.Amounts[0].Current);
                }
                return Api.Ok(new SponsorResponse { Sponsor = sponsor });
            });

            app.Post<OrderRequest>("Sponsor/Negotiate", (c, r) =>
            {
                var sponsor = Sponsor(c, r.Id);
                if (sponsor.Accepted)
                    throw new Refusal("The contract is signed already.");
                c.PayStars(NegotiateCost);
                foreach (var amount in sponsor.Amounts)
                {
                    amount.Previous = amount.Current;
                    amount.Current = amount.Current * c.W.Rng.Next(104, 116) / 100;
                }
                return Api.Ok(new SponsorResponse { Sponsor = sponsor });
            });

            #endregion

            #region Purchase

            app.Post<RequestObject>("Purchase/GetProducts", (c, r) => Api.Ok(new ProductsResponse
            {
                // The free stars of an e-mail or Facebook connection are offered until that connection is made.
                Products = Tables.Products.Where(p => !(p.Identifier == "Free_Stars_Email" && !string.IsNullOrEmpty(c.Me.Email)) && !(p.Identifier == "Free_Stars_Facebook" && !string.IsNullOrEmpty(c.Me.FacebookId)))
                    .Select(p => new ProductData { Identifier = p.Identifier, Section = p.Section, Image = p.Image, Action = p.Action, Cost = p.Cost, Money = p.Money, GTStars = p.GTStars, Medipacks = p.Medipacks }).ToList(),
                UserData = AccountRoutes.UserData(c.Me),
            }));

            app.Post<ProductRequest>("Purchase/BuyProduct", (c, r) =>
            {
                var product = Tables.Products.FirstOrDefault(p => p.Identifier == r.Identifier && p.Section == 2)
                    ?? throw new Refusal("This product can't be bought with stars.", ResponseStatus.InvalidRequest);
                c.PayStars((long)product.Cost);
                c.Me.Medipacks += product.Medipacks;
                return Api.Ok();
            });

            app.Post<VerifyPurchaseRequest>("Purchase/VerifyPurchase", (c, r) =>
                throw new Refusal($"No paid order {r.OrderId} for {r.ProductId} is known; nothing is credited."));

            app.Post<EquipmentRequest>("Purchase/GetEquipment", (c, r) =>
            {
                var response = new EquipmentResponse();
                if (r.Equipment != (int)EquipmentType.Emblem)
                {
                    response.MyShirts = c.W.Shirts.Where(s => c.Me.Equipment.Contains(s.Id)).Select(s => Item(s, s.Image == c.Me.HomeShirt ? 1 : s.Image == c.Me.AwayShirt ? 2 : 0)).ToList();
                    response.Shirts = c.W.Shirts.Where(s => !c.Me.Equipment.Contains(s.Id)).Select(s => Item(s, 0)).ToList();
                }
                if (r.Equipment != (int)EquipmentType.Shirt)
                {
                    response.MyEmblems = c.W.Emblems.Where(s => c.Me.Equipment.Contains(s.Id)).Select(s => Item(s, s.Image == c.Me.Logo ? 1 : 0)).ToList();
                    response.Emblems = c.W.Emblems.Where(s => !c.Me.Equipment.Contains(s.Id)).Select(s => Item(s, 0)).ToList();
                }
                return Api.Ok(response);
            });

            app.Post<EquipmentRequest>("Purchase/BuyEquipment", (c, r) =>
            {
                var item = Equipment(c, r);
                if (c.Me.Equipment.Contains(item.Id))
                    throw new Refusal("You own it already.");
                c.PayStars(item.Cost);
                c.Me.Equipment.Add(item.Id);
                return Api.Ok();
            });

            app.Post<EquipmentRequest>("Purchase/UseEquipment", (c, r) =>
            {
                var item = Equipment(c, r);
                if (!c.Me.Equipment.Contains(item.Id))
                    throw new Refusal("Buy it first.");
                if (r.Equipment == (int)EquipmentType.Emblem)
                    c.Me.Logo = item.Image;
                else if (r.InUse == 2)
                    (c.Me.AwayShirt, c.Me.HomeShirt) = (item.Image, c.Me.HomeShirt == item.Image ? c.Me.AwayShirt : c.Me.HomeShirt);
                else
                    (c.Me.HomeShirt, c.Me.AwayShirt) = (item.Image, c.Me.AwayShirt == item.Image ? c.Me.HomeShirt : c.Me.AwayShirt);
                return Api.Ok();
            });

            #endregion
        }

        public static Team Other(Call c, Guid id) => id == Guid.Empty ? c.Me : c.W.Team(id) ?? throw new Refusal("No such team.", ResponseStatus.InvalidRequest);

        public static TeamData TeamData(World w, Team t, TeamData d)
        {
            var played = w.Matches.Where(m => m.Played && !m.Friendly && (m.Home == t.Id || m.Away == t.Id)).ToList();
            int wins = played.Count(m => Diff(m, t.Id) > 0);
            decimal mood = Math.Clamp(50 + 10 * played.TakeLast(5).Sum(m => Math.Sign(Diff(m, t.Id))), 0, 100);
            d.Name = t.Name;
            d.Logo = t.Logo;
            d.Country = t.Country.Short;
            d.CountryName = t.Country.Name;
            d.LeagueName = w.Leagues.FirstOrDefault(l => l.Id == t.LeagueId)?.Name;
            d.HomeTrikot = t.HomeShirt;
            d.AwayTrikot = t.AwayShirt;
            d.Strength = t.Strength;
            d.MarketValue = t.MarketValue;
            d.Mood = mood;
            d.TeamMood = mood >= 70 ? "Good" : mood >= 40 ? "Normal" : "Bad";
            d.Members = t.Fans / 10;
            d.Fans = t.Fans;
            d.Matches = played.Count;
            d.WinRate = played.Count == 0 ? 0 : wins * 100 / played.Count;
            d.UserData = AccountRoutes.UserData(t);
            return d;
        }

        public static int Diff(Match m, Guid team) => m.Home == team ? m.HomeScore - m.AwayScore : m.AwayScore - m.HomeScore;

        private static string Score(Match m) => m == null ? null : $"{m.HomeScore}:{m.AwayScore}";

        private static List<ClubNews> News(World w, Team t)
        {
            return w.Matches.Where(m => m.Played && (m.Home == t.Id || m.Away == t.Id)).OrderByDescending(m => m.Date).Take(5).Select(m =>
            {
                var other = w.Team(m.Home == t.Id ? m.Away : m.Home);
                int diff = Diff(m, t.Id);
                string result = diff > 0 ? "Victory" : diff < 0 ? "Defeat" : "Draw";
                return new ClubNews { Date = World.D(m.Date), Title = $"{result} against {other?.Name}", Text = $"{w.Team(m.Home)?.Name} {m.HomeScore}:{m.AwayScore} {w.Team(m.Away)?.Name}" };
            }).ToList();
        }

        private static List<AccomplishmentData> Accomplishments(World w, Team t)
        {
            var list = new List<AccomplishmentData> { new() { Name = $"Club founded: {t.Created:d MMM yyyy}", Image = "accomplishment_founded" } };
            if (t.Players.Count >= 18)
                list.Add(new() { Name = "A full squad", Image = "accomplishment_squad" });
            if (t.LeagueId != Guid.Empty)
                list.Add(new() { Name = "Playing in " + w.Leagues.First(l => l.Id == t.LeagueId).Name, Image = "accomplishment_league" });
            int wins = w.Matches.Count(m => m.Played && Diff(m, t.Id) > 0 && (m.Home == t.Id || m.Away == t.Id));
            if (wins > 0)
                list.Add(new() { Name = $"{wins} wins", Image = "accomplishment_wins" });
            if (t.Likes.Count(id => w.Team(id)?.Likes.Contains(t.Id) == true) > 0)
                list.Add(new() { Name = "Made friends", Image = "accomplishment_friends" });
            return list;
        }

        private static MailData Mail(Call c, Guid id) => c.Me.Mails.FirstOrDefault(m => m.Id == id) ?? throw new Refusal("No such mail.", ResponseStatus.InvalidRequest);

        private static SponsorData Sponsor(Call c, Guid id) =>
            new[] { c.Me.MainSponsor, c.Me.SecondSponsor }.FirstOrDefault(s => s?.OfferId == id) ?? throw new Refusal("No such offer.", ResponseStatus.InvalidRequest);

        private static EquipmentData Item(EquipmentData e, int inUse) => new() { Id = e.Id, Image = e.Image, Cost = e.Cost, InUse = inUse };

        private static EquipmentData Equipment(Call c, EquipmentRequest r) =>
            (r.Equipment == (int)EquipmentType.Emblem ? c.W.Emblems : c.W.Shirts).FirstOrDefault(e => e.Id == r.Id) ?? throw new Refusal("No such item.", ResponseStatus.InvalidRequest);
    }
}
