// Stand-in for the game's backend (not the real server): the squad (api/Squad), scouting
// (api/Scouting) and the transfer market (api/Transfermarket, hub "/auc"); training and line-ups
// are in TrainingRoutes.cs. Prices are checked here against the team's balance.
using GALBERIX.Core;
using GALBERIX.Core.Json;
using Microsoft.AspNetCore.Builder;

namespace GALBERIX.GameServer
{
    internal static class SquadRoutes
    {
        public const int CostRename = 10, CostOrigin = 15, CostShirt = 5, CostUpgrade = 10, MinHours = 12;
        public const int ScoutingCost = 25000, PremiumScoutingCost = 15, ScoutingSpeedupCost = 5, CampsUpdateCost = 5;

        public static void Map(WebApplication app)
        {
            #region Squad

            app.Post<RequestObject>("Squad/GetPlayers", (c, r) => Api.Ok(new SquadResponse
            {
                Players = c.Me.Players.OrderBy(p => p.GetPositionOrder()).ThenByDescending(p => p.Strength).ToList(),
                // The squad finds its players' lots by the player's ID.
                PlayersOnTransfermarket = c.W.Lots.Where(l => l.SellerId == c.Me.Id).Select(l => { var row = Lot(c.W, l); row.ID = l.Player.ID; return row; }).ToList(),
                HomeShirt = c.Me.HomeShirt, CostRename = CostRename, CostOrigin = CostOrigin, CostShirt = CostShirt, CostUpgrade = CostUpgrade, TransfermarketMinHours = MinHours,
            }));

            app.Post<IdRequest>("Squad/GetTeamPlayers", (c, r) => Api.Ok(new TeamPlayersResponse { Players = ClubRoutes.Other(c, r.Id).Players.Cast<PlayerData>().ToList() }));

            app.Post<IdRequest>("Squad/GetTrainingProgress", (c, r) =>
            {
                var p = Known(c, r.Id);
                var rng = new Random(p.ID.GetHashCode());
                // A week of daily values per skill, ending at today's value.
                var progress = p.Skills.Select(value => Enumerable.Range(0, 7).Select(day => new TrainingProgressData
                {
                    Date = World.D(c.W.Now.Date.AddDays(day - 6)), Value = Math.Max(0, Math.Round(value - (6 - day) * (decimal)rng.NextDouble() * 0.4m, 2)),
                }).ToList()).ToList();
                return Api.Ok(new TrainingProgressResponse { Progress = progress });
            });

            app.Post<IdRequest>("Squad/GetPlayerStatistics", (c, r) =>
            {
                var p = Known(c, r.Id);
                int goals = c.W.PlayerGoals.GetValueOrDefault(p.ID), matches = c.W.PlayerMatches.GetValueOrDefault(p.ID);
                int hattricks = c.W.Matches.Count(m => m.Goals.Count(g => g.Player == p.ID) >= 3);
                return Api.Ok(new PlayerStatisticsResponse
                {
                    MatchesThisSeason = matches, MatchesTotalThisTeam = matches, MatchesTotal = matches + p.Age * 3,
                    GoalsScoredThisSeason = goals, GoalsScoredTotalThisTeam = goals, GoalsScoredTotal = goals + (p.Position >= 5 ? p.Age : p.Age / 6),
                    HattricksThisSeason = hattricks, HattricksTotalThisTeam = hattricks, HattricksTotal = hattricks,
                    YellowCardsThisSeason = p.YellowCards, YellowCardsTotalThisTeam = p.YellowCards, YellowCardsTotal = p.YellowCards + p.Age / 4,
                    RedCardsThisSeason = p.HasRedCard ? 1 : 0, RedCardsTotalThisTeam = p.HasRedCard ? 1 : 0, RedCardsTotal = p.HasRedCard ? 1 : 0,
                });
            });

            app.Post<RenameRequest>("Squad/RenamePlayer", (c, r) =>
            {
                var p = c.Player(r.Id);
                string name = r.Name?.Trim();
                if (string.IsNullOrEmpty(name))
                    throw new Refusal("Please enter a name.", ResponseStatus.InvalidRequest);
                c.PayStars(CostRename);
                p.Name = name;
                return Api.Ok(new TextResponse { Text = name });
            });

            app.Post<OriginRequest>("Squad/ChangeOrigin", (c, r) =>
            {
                var p = c.Player(r.Id);
                var country = c.W.Countries.FirstOrDefault(x => x.Id == r.CountryId) ?? throw new Refusal("No such country.", ResponseStatus.InvalidRequest);
                c.PayStars(CostOrigin);
                p.Country = country.Short;
                p.Origin = country.Name;
                return Api.Ok(new TextResponse { Text = country.Name });
            });

            app.Post<NumberRequest>("Squad/ChangeShirt", (c, r) =>
            {
                var p = c.Player(r.Id);
                if (r.Number < 1 || r.Number > 99)
                    throw new Refusal("Shirt numbers go from 1 to 99.", ResponseStatus.InvalidRequest);
                if (c.Me.Players.Any(x => x != p && x.Shirt == r.Number))
                    throw new Refusal($"Number {r.Number} is worn by another player.");
                c.PayStars(CostShirt);
                p.Shirt = r.Number;
                return Api.Ok();
            });

            app.Post<IdRequest>("Squad/SellPlayer", (c, r) =>
            {
                var p = c.Player(r.Id);
                if (p.IsForSale)
                    throw new Refusal($"{p.Name} is on the transfer market.");
                c.Me.Players.Remove(p);
                c.Me.Money += (long)p.SellPrice;
                c.W.Book(c.Me, c.W.Now, "Transfers", $"Sold {p.Name} to the bank", true, (long)p.SellPrice);
                return Api.Ok();
            });

            app.Post<TransfermarketRequest>("Squad/SendToTransfermarket", (c, r) =>
            {
                var p = c.Player(r.Id);
                if (p.IsForSale)
                    throw new Refusal($"{p.Name} is on the transfer market already.");
                if (r.Hours < MinHours || r.Hours > p.TransfermarketMaxHours || r.Offer < p.TransfermarketMinOffer || r.Offer > p.TransfermarketMaxOffer)
                    throw new Refusal("The duration or the price is out of range.", ResponseStatus.InvalidRequest);
                c.PayMoney((long)p.TransfermarketFee, "Transfers", $"Market fee for {p.Name}");
                p.IsForSale = true;
                c.W.AddLot(c.Me.Id, p, r.Offer, c.W.Now.AddHours(r.Hours));
                return Api.Ok(new TransfermarketPlayerResponse { Player = Lot(c.W, c.W.Lots[^1]) });
            });

            app.Post<PlayerContractRequest>("Squad/GetPlayerContractCost", (c, r) => Contracts(c, r, false));

            app.Post<PlayerContractRequest>("Squad/ExtendPlayerContract", (c, r) => Contracts(c, r, true));

            app.Post<UpgradeRequest>("Squad/UpgradePlayer", (c, r) =>
            {
                var p = c.Player(r.Id);
                decimal increase = Math.Min(100, r.Strength) - p.Strength;
                if (p.IsUpgraded || increase <= 0)
                    throw new Refusal($"{p.Name} can't be upgraded.");
                c.PayStars((int)(increase * CostUpgrade));
                p.Strength += increase;
                p.IsUpgraded = true;
                World.Value(p);
                return Api.Ok(new UpgradeResponse { Player = p });
            });

            app.Post<IdRequest>("Squad/HealPlayer", (c, r) =>
            {
                var p = c.Player(r.Id);
                if (p.Injured <= 0)
                    throw new Refusal($"{p.Name} is not injured.");
                c.PayMedipacks(p.Injured);
                p.Injured = 0;
                return Api.Ok();
            });

            #endregion

            #region Scouting

            app.Post<RequestObject>("Scouting/GetPlayers", (c, r) => Scouting(c));

            app.Post<ScoutingRequest>("Scouting/Instruct", (c, r) =>
            {
                bool premium = r.Position >= 0;
                if ((premium ? c.Me.NextPremiumScouting : c.Me.NextScouting) > c.W.Now)
                    throw new Refusal("The scout is still on the road.", ResponseStatus.NeedToRefresh);
                if (premium)
                {
                    c.PayStars(PremiumScoutingCost);
                    c.Me.NextPremiumScouting = c.W.Now.AddHours(24);
                }
                else
                {
                    c.PayMoney(ScoutingCost, "Scouting", "Scout instructed");
                    c.Me.NextScouting = c.W.Now.AddHours(8);
                }
                int[] positions = { 0, 1, 3, 5 };
                var p = c.W.NewPlayer(c.W.Pick(c.W.Countries), premium ? positions[Math.Min(r.Position, 3)] + c.W.Rng.Next(r.Position is 0 ? 1 : 2) : c.W.Rng.Next(7), 0);
                p.Talent = Math.Min(5, p.Talent + (premium ? 1 : 0));
                p.EndDate = World.D(c.W.Now.AddHours(48));
                c.Me.Scouted.Add(p);
                return Scouting(c);
            });

            app.Post<IdRequest>("Scouting/Recruit", (c, r) =>
            {
                var p = c.Me.Scouted.FirstOrDefault(x => x.ID == r.Id) ?? throw new Refusal("The player is gone.", ResponseStatus.NeedToRefresh);
                c.Me.Scouted.Remove(p);
                p.Shirt = World.FreeShirt(c.Me);
                p.EndDate = World.D(c.W.Now.AddDays(365));
                c.Me.Players.Add(p);
                return Scouting(c);
            });

            app.Post<OrderRequest>("Scouting/Speedup", (c, r) =>
            {
                if (c.Me.NextPremiumScouting <= c.W.Now)
                    throw new Refusal("The scout is free already.", ResponseStatus.NeedToRefresh);
                c.PayStars(ScoutingSpeedupCost);
                c.Me.NextPremiumScouting = c.W.Now;
                return Api.Ok();
            });

            #endregion

            #region Transfermarket

            app.Post<TransfermarketInfo>("Transfermarket/Search", (c, r) => Market(c, c.W.Lots.Where(l => l.SellerId != c.Me.Id && (r.Budget <= 0 || l.NextBid <= r.Budget) && Matches(l.Player, r))));

            app.Post<RequestObject>("Transfermarket/GetFavorites", (c, r) => Market(c, Enumerable.Empty<Lot>()));

            app.Post<TransfermarketDetailsInfo>("Transfermarket/GetDetails", (c, r) =>
            {
                var lot = FindLot(c, r.AuctionId);
                var seller = c.W.Team(lot.SellerId);
                var bidder = c.W.Team(lot.BidTeamId);
                var a = new AuctionPlayerData();
                foreach (var prop in typeof(SquadPlayerData).GetProperties().Where(x => x.CanWrite && x.DeclaringType != typeof(AuctionPlayerData)))
                    prop.SetValue(a, prop.GetValue(lot.Player));
                a.AuctionId = lot.Id;
                a.Bid = lot.Bid;
                a.BidIncrement = lot.Increment;
                a.Offer = lot.Offer;
                a.OfferTeamId = lot.SellerId;
                a.OfferTeamName = seller?.Name;
                a.OfferTeamLogo = seller?.Logo;
                a.OfferTeamTrikot = seller?.HomeShirt;
                a.AuctionEndDate = World.D(lot.End);
                a.BidTeamId = lot.BidTeamId;
                a.BidTeamName = bidder?.Name;
                a.BidTeamLogo = bidder?.Logo;
                a.IsFavorite = c.Me.Favorites.Contains(lot.Id);
                a.IsMyBid = lot.BidTeamId == c.Me.Id;
                a.IsMyPlayer = lot.SellerId == c.Me.Id;
                return Api.Ok(new TransfermarketDetailsResponse { BidCost = (int)lot.NextBid, AuctionPlayer = a, MyTeamId = c.Me.Id });
            });

            app.Post<TransfermarketBid>("Transfermarket/PlaceBid", (c, r) =>
            {
                var lot = FindLot(c, r.TransfermarketId);
                if (lot.SellerId == c.Me.Id)
                    throw new Refusal("You can't bid on your own player.");
                if (lot.BidTeamId == c.Me.Id)
                    throw new Refusal("Yours is the highest bid already.");
                decimal bid = lot.NextBid;
                if (c.Me.Money < bid)
                    throw new Refusal($"Not enough money: {bid:N0} needed, {c.Me.Money:N0} available.");
                var outbid = c.W.Team(lot.BidTeamId);
                // The bid is held until the auction ends; an outbid club gets its bid back.
                c.PayMoney((long)bid, "Transfers", $"Bid for {lot.Player.Name}");
                if (outbid != null)
                {
                    outbid.Money += (long)lot.Bid;
                    c.W.Book(outbid, c.W.Now, "Transfers", $"Bid for {lot.Player.Name} returned", true, (long)lot.Bid);
                }
                if (outbid != null && !outbid.IsBot)
                    outbid.Mails.Add(new MailData { Id = c.W.NewId(), Date = World.D(c.W.Now), Sender = "Transfer market", SenderType = 2, Subject = "Outbid", Message = $"{c.Me.Name} bid {bid:N0} for {lot.Player.Name}.".Compress(), IsNew = true });
                lot.Bid = bid;
                lot.BidTeamId = c.Me.Id;
                c.Send<AuctionHub>("Bidded", new JsonRealtimeBid { AuctionID = lot.Id, EndDate = World.D(lot.End), BidTeamId = c.Me.Id, BidTeamName = c.Me.Name, BidTeamLogo = c.Me.Logo, Bid = bid, BidIncrement = lot.Increment });
                return Api.Ok();
            });

            app.Post<TransfermarketBid>("Transfermarket/AddFavorite", (c, r) =>
            {
                c.Me.Favorites.Add(FindLot(c, r.TransfermarketId).Id);
                return Api.Ok();
            });

            app.Post<TransfermarketBid>("Transfermarket/RemoveFavorite", (c, r) =>
            {
                c.Me.Favorites.Remove(FindLot(c, r.TransfermarketId).Id);
                return Api.Ok();
            });

            #endregion

            // Training and line-ups: TrainingRoutes.cs.
        }

        /// <summary>A player of the own squad, a scouted one or one on the market.</summary>
        private static SquadPlayerData Known(Call c, Guid id) =>
            c.W.Teams.SelectMany(t => t.Players).Concat(c.Me.Scouted).Concat(c.W.Lots.Select(l => l.Player)).FirstOrDefault(p => p.ID == id)
            ?? throw new Refusal("No such player.", ResponseStatus.InvalidRequest);

        private static PlayerContractResponse Contracts(Call c, PlayerContractRequest r, bool extend)
        {
            var players = r.PlayerID == Guid.Empty
                ? c.Me.Players.Where(p => p.EndDate.ParseToDate() < c.W.Now.AddDays(30)).ToList()
                : new List<SquadPlayerData> { c.Player(r.PlayerID) };
            var items = players.Select(p => new PlayerContractItem
            {
                PlayerID = p.ID, PlayerName = p.Name, EndDate = p.EndDate, Salary = p.Salary, MarketValue = p.MarketValue,
                BudgetCost = (int)(p.Salary * 10), PremiumCost = Math.Max(1, (int)(p.Salary / 1000)),
            }).ToList();
            if (items.Count == 0)
                return Api.Ok(new PlayerContractResponse { Resolution = "No contract ends within the next 30 days.", Contracts = items });
            if (!extend)
                return Api.Ok(new PlayerContractResponse { Contracts = items });
            if (r.PremiumRenewal)
                c.PayStars(items.Sum(x => x.PremiumCost));
            else
                c.PayMoney(items.Sum(x => x.BudgetCost), "Salaries", "Contract renewals");
            foreach (var (p, item) in players.Zip(items))
            {
                p.EndDate = item.EndDate = World.D(Max(p.EndDate.ParseToDate(), c.W.Now).AddDays(365));
                p.HasContract = true;
            }
            return Api.Ok(new PlayerContractResponse { Contracts = items });
        }

        private static DateTime Max(DateTime a, DateTime b) => a > b ? a : b;

        private static ScoutingResponse Scouting(Call c)
        {
            c.Me.Scouted.RemoveAll(p => p.EndDate.ParseToDate() < c.W.Now);
            return Api.Ok(new ScoutingResponse
            {
                Players = c.Me.Scouted.ToList(), ScoutingCost = ScoutingCost, PremiumScoutingCost = PremiumScoutingCost, SpeedupCost = ScoutingSpeedupCost,
                NextScoutingDate = World.D(c.Me.NextScouting == default ? c.W.Now.AddMinutes(-1) : c.Me.NextScouting),
                NextPremiumScoutingDate = World.D(c.Me.NextPremiumScouting == default ? c.W.Now.AddMinutes(-1) : c.Me.NextPremiumScouting),
            });
        }

        private static Lot FindLot(Call c, Guid id) =>
            c.W.Lots.FirstOrDefault(l => l.Id == id || l.Player.ID == id) ?? throw new Refusal("The auction has ended.", ResponseStatus.NeedToRefresh);

        /// <summary>A lot as a list row; its ID is the auction's.</summary>
        public static TransfermarketPlayerData Lot(World w, Lot l)
        {
            var bidder = w.Team(l.BidTeamId);
            return new TransfermarketPlayerData
            {
                ID = l.Id, Name = l.Player.Name, Country = l.Player.Country, Head = l.Player.Head, Strength = l.Player.Strength, Talent = l.Player.Talent,
                Age = l.Player.Age, Position = l.Player.Position, EndDate = World.D(l.End), Bid = l.Bid > 0 ? l.Bid : l.Offer, BidTeamName = bidder?.Name, BidTeamLogo = bidder?.Logo,
            };
        }

        private static TransfermarketData Market(Call c, IEnumerable<Lot> found) => Api.Ok(new TransfermarketData
        {
            Players = found.OrderBy(l => l.End).Select(l => Lot(c.W, l)).ToArray(),
            Favorites = c.W.Lots.Where(l => c.Me.Favorites.Contains(l.Id) || l.BidTeamId == c.Me.Id).Select(l => Lot(c.W, l)).ToArray(),
            Sellings = c.W.Lots.Where(l => l.SellerId == c.Me.Id).Select(l => Lot(c.W, l)).ToArray(),
            MyTeamId = c.Me.Id,
        });

        /// <summary>The search's filters: a criterion's Max of 0 has no upper bound; a skill criterion with its index picks the players of the position whose main skill it is.</summary>
        private static bool Matches(SquadPlayerData p, TransfermarketInfo r)
        {
            static bool In(decimal value, SearchCriteria range) => range == null || value >= range.Min && (range.Max <= 0 || value <= range.Max);
            if (!In(p.Age, r.Age) || !In(p.Strength, r.Strength) || !In(p.Talent, r.Talent))
                return false;
            return r.Skill == null || r.SkillIndex < 0 || p.GetMainSkillIndex() == r.SkillIndex && p.Skills != null && r.SkillIndex < p.Skills.Length && In(p.Skills[r.SkillIndex], r.Skill);
        }
    }
}
