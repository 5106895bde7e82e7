/*
 * Plays squad, youth scouting and transfer market flows in the running app and checks both its
 * text screen and the server's World objects, whose teams, players and lots the tests read and
 * change directly. StartWithClub gives each test a new club with the tutorial skipped, together
 * with its server-side Team. Expected values such as money, stars or medipacks are read from that
 * team before an action and compared after it. Direct changes to the World are made under
 * World.Sync, and one test pushes a bid through the auction hub to act as another club.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Host;
using GALBERIX.Core;
using GALBERIX.Core.Json;
using GALBERIX.GameServer;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace GALBERIX.Tests
{
    /// <summary>
    /// Tests in the Backend collection run one after another under xUnit, and one AppFixture is
    /// shared by every test of this class.
    /// </summary>
    [Collection("Backend")]
    public class MarketScreenTests : IClassFixture<AppFixture>
    {
        readonly AppFixture _m;

        public MarketScreenTests(AppFixture m) => _m = m;

        /// <summary>A new club on its Club screen, the tutorial skipped; its team on the server.</summary>
        (TextHost App, Team Team) StartWithClub(string club)
        {
            var app = _m.StartWithClub(club);
            AppFixture.Run(app, "tap btnClose", "tap doneButton");
            // The team is looked up by name among the server's teams, so each test needs its own
            // club name.
            return (app, _m.World.Teams.First(t => t.Name == club));
        }

        static string Open(TextHost app, string menuItem) => AppFixture.Run(app, "tap menuButton", "tap " + menuItem);

        [Fact]
        public void A_squad_player_is_upgraded_healed_sent_to_the_market_and_sold()
        {
            var (app, team) = StartWithClub("Upgrade Rovers");
            using var _ = app;
            // The first player in position order, strongest first within a position, is the one
            // the Player screen is expected to open on.
            var first = team.Players.OrderBy(p => p.GetPositionOrder()).ThenByDescending(p => p.Strength).First();
            Open(app, "Player");
            AppFixture.Shows(app, "#player_name TextView \"" + first.Name + "\"");

            // Upgrade: 2.5 strength at 10 stars a point, asked first.
            var target = first.Strength + 2.5m;
            // The target is written with the invariant culture so the slider gets a decimal point
            // whatever the machine's culture.
            AppFixture.Run(app, "tap Upgrade", "type PlayerUpgradeSlider " + target.ToString(System.Globalization.CultureInfo.InvariantCulture), "tap TransferPlayerPriceButton", "tap doneButton");
            // team.Stars is read after the run, so the label must match the server's balance after
            // the upgrade was paid.
            AppFixture.Shows(app, "#starsLabel TextView \"" + (team.Stars) + "\"");
            Assert.Equal(target, first.Strength);
            Assert.True(first.IsUpgraded);
            Assert.Contains("PlayerAlreadyUpgraded", AppFixture.Run(app, "tap Player", "tap Upgrade"));

            // Heal an injured player with medipacks.
            var injured = team.Players.First(p => p.Injured > 0 && p.Injured <= team.Medipacks);
            // The expected count is taken before healing, since the team's medipacks drop by the
            // player's injury.
            int medipacks = team.Medipacks - injured.Injured;
            AppFixture.Run(app, "tap " + injured.Name, "tap Player", "tap Heal", "tap doneButton");
            AppFixture.Shows(app, "#medipacksLabel TextView \"" + medipacks + "\"");
            Assert.Equal(0, injured.Injured);

            // To the market for 24 hours at the lowest price, paying the fee; then another to the bank.
            var seller = team.Players.Where(p => p != first && p != injured).OrderBy(p => p.Strength).First();
            long money = team.Money;
            AppFixture.Run(app, "tap " + seller.Name, "tap Sell", "type SquadViewHoursSlider 24", "type SquadViewPriceSlider 1", "tap SquadViewSendToTransfermarket", "tap doneButton");
            AppFixture.Shows(app, "#SquadViewSellView LinearLayout");
            Assert.True(seller.IsForSale);
            // Listing alone costs the player's fee.
            Assert.Equal(money - (long)seller.TransfermarketFee, team.Money);
            var lot = _m.World.Lots.Single(l => l.Player == seller);
            // The lot's offer may lie up to 500 either side of the player's minimum offer.
            Assert.InRange(lot.Offer, seller.TransfermarketMinOffer - 500, seller.TransfermarketMinOffer + 500);

            // Of the players not on the market, the weakest is sold straight away.
            var sold = team.Players.Where(p => !p.IsForSale && p != first && p != injured).OrderBy(p => p.Strength).First();
            money = team.Money;
            AppFixture.Run(app, "tap " + sold.Name, "tap SquadViewSellPlayerNow", "tap doneButton");
            // The money label uses N0, so the expected text has the current culture's group
            // separators.
            AppFixture.Shows(app, "#moneyLabel TextView \"" + (money + (long)sold.SellPrice).ToString("N0") + "\"");
            Assert.DoesNotContain(sold, team.Players);
            Assert.DoesNotContain("\"" + sold.Name + "\"", app.Screen());

            // Put on the market elsewhere: the squad, loaded anew on him, shows his auction.
            var listed = team.Players.First(p => !p.IsForSale && team.Players.Count(q => q.Name == p.Name) == 1);
            AppFixture.Run(app, "tap " + listed.Name);
            // Lists the player on the server directly, under the World's Sync lock, while the app
            // still shows him unlisted.
            lock (_m.World.Sync)
            {
                listed.IsForSale = true;
                _m.World.AddLot(team.Id, listed, listed.TransfermarketMinOffer, DateTime.UtcNow.AddHours(24));
            }
            // Going to Team and back to Player reloads the squad, which must now show the new lot
            // with no bids.
            Open(app, "Team");
            Open(app, "Player");
            AppFixture.Sees(app, "tap Sell", "#SquadViewSnakeTeamName TextView \"NoBidsText\"");
        }

        [Fact]
        public void The_squad_menu_renames_renumbers_and_renews_contracts_and_opens_progress_and_statistics()
        {
            var (app, team) = StartWithClub("Menu Rovers");
            using var _ = app;
            var first = team.Players.OrderBy(p => p.GetPositionOrder()).ThenByDescending(p => p.Strength).First();
            Open(app, "Player");
            AppFixture.Run(app, "tap contextMenuButton", "tap ChangeName", "type entryText Tom Keeper", "tap btnDone", "tap doneButton");
            AppFixture.Shows(app, "#player_name TextView \"Tom Keeper\"");
            Assert.Equal("Tom Keeper", first.Name);

            // A number another player wears is refused with the server's message; a free one sticks.
            var taken = team.Players.First(p => p != first).Shirt;
            AppFixture.Run(app, "tap contextMenuButton", "tap ShirtNo", "tap " + taken, "tap doneButton", "tap doneButton");
            AppFixture.Shows(app, "#infoText TextView \"Number " + taken + " is worn by another player.\"");
            AppFixture.Run(app, "tap infoDone", "tap contextMenuButton", "tap ShirtNo", "tap 77", "tap doneButton", "tap doneButton");
            AppFixture.Shows(app, "#player_number TextView \"77\"");
            Assert.Equal(77, first.Shirt);

            // Every contract ending within 30 days, paid with money.
            var ending = team.Players.Where(p => p.EndDate.ParseToDate() < DateTime.UtcNow.AddDays(30)).ToList();
            Assert.NotEmpty(ending);
            AppFixture.Run(app, "tap contextMenuButton", "tap RenewAllContracts");
            Assert.DoesNotContain("#contractOkButton", app.Screen());
            AppFixture.Run(app, "tap contractButton1");
            // Every such contract now ends more than 300 days ahead.
            Assert.All(ending, p => Assert.True(p.EndDate.ParseToDate() > DateTime.UtcNow.AddDays(300)));
            AppFixture.Run(app, "tap contextMenuButton", "tap RenewAllContracts");
            AppFixture.Shows(app, "No contract ends within the next 30 days.");

            AppFixture.Run(app, "tap infoDone", "tap contextMenuButton", "tap TrainingProgress");
            AppFixture.Shows(app, "TextCellView \"Skills#Penalty\"");
            AppFixture.Run(app, "back", "tap contextMenuButton", "tap Statistics");
            AppFixture.Shows(app, "#statisticsCaption TextView \"Matches\"");
        }

        [Fact]
        public void An_empty_squad_links_to_scouting_and_the_market()
        {
            var (app, team) = StartWithClub("Empty Rovers");
            using var _ = app;
            // Emptying the squad on the server, under the lock, makes the Player screen show its
            // no-data view.
            lock (_m.World.Sync)
                team.Players.Clear();
            Open(app, "Player");
            AppFixture.Shows(app, "#SquadNoDataView");
            AppFixture.Run(app, "tap Scouting");
            AppFixture.Shows(app, "#titleLabel TextView \"Scouting\"");
            // The no-data view's first button leads to the transfer market.
            AppFixture.Run(app, "back", "tap NoDataView_button1");
            AppFixture.Shows(app, "#titleLabel TextView \"Transfermarket\"");
        }

        [Fact]
        public void A_scout_is_instructed_premium_sped_up_and_his_finds_recruited()
        {
            var (app, team) = StartWithClub("Scout Rovers");
            using var _ = app;
            long money = team.Money;
            int players = team.Players.Count;
            Open(app, "Youth");
            AppFixture.Shows(app, "#instructButton GTButton");

            // Instruct for money: the find's details open; recruit from there.
            AppFixture.Run(app, "tap instructButton");
            AppFixture.Shows(app, "#ScoutingDetailsView_recruit");
            // An instruction costs 25000 money, checked against the balance read before.
            Assert.Equal(money - 25000, team.Money);
            // The newest scouted player is the one just found.
            var found = team.Scouted.Last();
            AppFixture.Run(app, "tap ScoutingDetailsView_recruit");
            AppFixture.Shows(app, "#tv_name TextView \"InstructTab\"");
            Assert.Contains(found, team.Players);
            AppFixture.Shows(app, "#instructButton GTButton (disabled)");

            // A premium scout for a position no listed find plays (the list's cells bear the same names), for stars;
            // then sped up and recruited from the list.
            int stars = team.Stars, scouted = team.Scouted.Count;
            var listed = team.Scouted.Select(p => p.GetShortPositionName()).ToList();
            // Index of the first of the four names that no listed find carries. With finds listed
            // as Keeper and Midfielder, this picks 1, Defender.
            int position = new[] { "Keeper", "Defender", "Midfielder", "Striker" }.Select((name, i) => (name, i)).First(x => !listed.Contains(x.name)).i;
            AppFixture.Run(app, "tap InstructTab", "tap combobox_button", "tap " + new[] { "Keeper", "Defender", "Midfielder", "Striker" }[position], "tap premiumInstructButton", "tap doneButton");
            AppFixture.Shows(app, "#ScoutingDetailsView_recruit");
            // The premium instruction costs 15 stars and adds one find.
            Assert.Equal(stars - 15, team.Stars);
            Assert.Equal(scouted + 1, team.Scouted.Count);
            // The new find plays the chosen position: its position order equals the picked index.
            Assert.Equal(position, new PlayerData { Position = team.Scouted.Last().Position }.GetPositionOrder());
            AppFixture.Run(app, "back", "tap InstructTab", "tap speedupButton", "tap doneButton");
            AppFixture.Shows(app, "#premiumInstructButton");
            // Speeding up costs 5 more stars, 20 in all since the count taken before.
            Assert.Equal(stars - 20, team.Stars);
            AppFixture.Run(app, "tap YouthPlayerTab", "tap cellButton_button");
            // Both recruits, the first find and the sped-up one, are now in the squad.
            Assert.Equal(players + 2, team.Players.Count);
        }

        [Fact]
        public void The_market_searches_with_its_filters_resets_and_keeps_favourites()
        {
            var (app, team) = StartWithClub("Search Rovers");
            using var _ = app;
            Open(app, "Transfermarket");
            AppFixture.Shows(app, "NoResultsDescription");
            AppFixture.Run(app, "tap NoDataView_button1", "type botPlayerAge 20 25", "tap combobox_button", "tap Striker", "tap transferSearchApplyButton");
            AppFixture.Shows(app, "#tv_name TextView \"SearchResult\"");
            // Strikers here are lots whose player position is 5 or more. Every such lot in the age
            // range must be listed, and the row count must equal theirs.
            var strikers = _m.World.Lots.Where(l => l.Player.Age >= 20 && l.Player.Age <= 25 && l.Player.Position >= 5).ToList();
            Assert.NotEmpty(strikers);
            var screen = app.Screen();
            Assert.All(strikers, l => Assert.Contains("#itemPlayer TextView \"" + l.Player.Name + "\"", screen));
            Assert.Equal(strikers.Count, System.Text.RegularExpressions.Regex.Matches(screen, "#itemPlayer ").Count);

            // No one is that strong: the empty result offers a reset, which searches all strikers again.
            AppFixture.Run(app, "tap QuickSearch", "type botPlayerSkill 99 101", "tap transferSearchApplyButton");
            AppFixture.Shows(app, "NoResultsDescription");
            // The second no-data button resets the filters to ages 16 to 34 and searches again.
            AppFixture.Run(app, "tap NoDataView_button2");
            AppFixture.Shows(app, "\"Age: 16 - 34\"");
            var lot = _m.World.Lots.First(l => l.Player.Position >= 5 && l.SellerId != team.Id);
            AppFixture.Shows(app, "#itemPlayer TextView \"" + lot.Player.Name + "\"");

            AppFixture.Run(app, "tap " + lot.Player.Name);
            AppFixture.Shows(app, "#favoriteButton");
            AppFixture.Run(app, "tap favoriteButton");
            AppFixture.Shows(app, "#removeFavoriteButton");
            // The favourite is stored on the server team by lot id, and removing it deletes that
            // id.
            Assert.Contains(lot.Id, team.Favorites);
            AppFixture.Run(app, "back", "tap BidsFavourites");
            AppFixture.Shows(app, "#name TextView \"" + lot.Player.Name + "\"");
            AppFixture.Run(app, "tap " + lot.Player.Name, "tap removeFavoriteButton");
            AppFixture.Shows(app, "#favoriteButton");
            Assert.DoesNotContain(lot.Id, team.Favorites);

            // Within the budget (a balance between the strikers' bids); back from another screen, the search takes the refreshed balance again.
            var bids = _m.World.Lots.Where(l => l.Player.Position >= 5 && l.SellerId != team.Id).Select(l => l.NextBid).OrderBy(b => b).ToList();
            team.Money = (long)bids[bids.Count / 2];
            AppFixture.Run(app, "back", "tap QuickSearch", "tap botPlayerBudgetSwitch", "tap transferSearchApplyButton");
            // The number of results with the budget filter on.
            int found = System.Text.RegularExpressions.Regex.Matches(app.Screen(), "#itemPlayer ").Count;
            Open(app, "Player");
            Open(app, "Transfermarket");
            AppFixture.Shows(app, "#titleLabel TextView \"Transfermarket\"");
            // After leaving to Player and returning, the budget search must yield the same count.
            Assert.Equal(found, System.Text.RegularExpressions.Regex.Matches(app.Screen(), "#itemPlayer ").Count);
        }

        [Fact]
        public async Task An_auction_takes_a_bid_shows_another_clubs_bid_and_refuses_one_above_the_money()
        {
            var (app, team) = StartWithClub("Bid Rovers");
            using var _ = app;
            // A lot from another club with no bidder yet and an offer under half the team's money.
            // It is picked by player name so every run chooses the same lot.
            var lot = _m.World.Lots.Where(l => l.SellerId != team.Id && l.BidTeamId == Guid.Empty && l.Offer < team.Money / 2).OrderBy(l => l.Player.Name).First();
            Open(app, "Transfermarket");
            // Applying the filters unchanged lists the market, and tapping the name opens the
            // auction.
            AppFixture.Run(app, "tap NoDataView_button1", "tap transferSearchApplyButton", "tap " + lot.Player.Name);
            AppFixture.Shows(app, "#seller TextView");
            long money = team.Money;
            AppFixture.Run(app, "tap bid", "tap doneButton");
            AppFixture.Shows(app, "#bidTeamName TextView \"Bid Rovers\"");
            // The auction still runs: its info shows, the finished one doesn't.
            Assert.Contains("#auctionInfo TextView", app.Screen());
            Assert.DoesNotContain("#auctionFinishInfo", app.Screen());
            Assert.Equal(team.Id, lot.BidTeamId);
            // The bid is held: the team's money drops by the lot's offer.
            Assert.Equal(money - (long)lot.Offer, team.Money);
            // The bid button is disabled while the club holds the highest bid.
            AppFixture.Shows(app, "#bid GTButton (disabled)");

            // Another club outbids: the bid arrives through the auction hub, and the money held comes back.
            var other = _m.World.Teams.First(t => t.IsBot);
            decimal next;
            lock (_m.World.Sync)
            {
                // The other club's bid is written under the lock. The team gets its held bid back,
                // the next bid becomes the lot's bid, and the other club becomes its bidder.
                next = lot.NextBid;
                team.Money += (long)lot.Bid;
                lot.Bid = next;
                lot.BidTeamId = other.Id;
            }
            // Sends Bidded to every client of the auction hub with the lot id, end, new bidder's
            // id, name and logo, amount and increment. The app updates its auction from it.
            await _m.Server.Services.GetRequiredService<IHubContext<AuctionHub>>().Clients.All.SendAsync("Bidded",
                new JsonRealtimeBid { AuctionID = lot.Id, EndDate = World.D(lot.End), BidTeamId = other.Id, BidTeamName = other.Name, BidTeamLogo = other.Logo, Bid = next, BidIncrement = lot.Increment });
            AppFixture.Shows(app, "#bidTeamName TextView \"" + other.Name + "\"");
            // The amount shows with N0 grouping and a euro sign.
            AppFixture.Shows(app, "#bidAmount TextView \"" + next.ToString("N0") + " €\"");

            // Too little money left for the next bid: the app's own message, nothing sent.
            lock (_m.World.Sync)
                team.Money = 1000;
            AppFixture.Run(app, "tap bid");
            AppFixture.Shows(app, "NoMoneyMessage");
            // The lot still names the other club as its bidder.
            Assert.Equal(other.Id, lot.BidTeamId);
        }
    }
}
