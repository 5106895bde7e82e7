// Stand-in for the game's backend (not the real server): the stadium and its buildings
// (api/Stadium). A building goes up one level at a time and takes its time unless built with stars;
// the stands, seats and VIP boxes are bought by the place.
using GALBERIX.Core;
using Microsoft.AspNetCore.Builder;

namespace GALBERIX.GameServer
{
    internal static class StadiumRoutes
    {
        public const int RenameCost = 10, SpeedupCostPerHour = 2;

        public static void Map(WebApplication app)
        {
            app.Post<IdRequest>("Stadium/GetStadium", (c, r) =>
            {
                var t = ClubRoutes.Other(c, r.Id);
                var home = c.W.Matches.Where(m => m.Played && !m.Friendly && m.Home == t.Id).OrderBy(m => m.Date).ToList();
                long Visitors(Match m) => Math.Min(t.Capacity, t.Fans * 3 - (m.Matchday * 37 % 500));
                long lastEarnings = home.Count == 0 ? 0 : Visitors(home[^1]) * 12;
                foreach (var b in t.Buildings)
                {
                    b.HasWarning = NeedsOffice(t, b);
                    // A part of the stadium earns its share (by places) of the last home match's audience earnings.
                    b.Earnings = b.EffectName != "Places" ? 0 : lastEarnings * b.CurrentValue / Math.Max(1, t.Capacity);
                }
                return Api.Ok(new StadiumResponse
                {
                    Name = t.StadiumName, Buildings = t.Buildings, GrassQuality = t.Grass, RenewGrassCost = GrassCost(t), ChangeNameCost = RenameCost, SpeedupCost = SpeedupCostPerHour,
                    VisitorsLastMatch = home.Count == 0 ? 0 : (int)Visitors(home[^1]), VisitorsTotal = (int)home.Sum(Visitors), VisitorsAverage = home.Count == 0 ? 0 : (int)home.Average(Visitors),
                    EarningsLastMatch = lastEarnings, EarningsTotal = home.Sum(Visitors) * 12, EarningsAverage = home.Count == 0 ? 0 : (long)home.Average(Visitors) * 12,
                });
            });

            app.Post<RequestObject>("Stadium/RenewGrass", (c, r) =>
            {
                if (c.Me.Grass >= 100)
                    throw new Refusal("The grass is perfect.");
                c.PayMoney(GrassCost(c.Me), "Stadium", "New grass");
                c.Me.Grass = 100;
                return Api.Ok(new ValueResponse { Value = 100 });
            });

            app.Post<TextRequest>("Stadium/RenameStadium", (c, r) =>
            {
                if (string.IsNullOrWhiteSpace(r.Text))
                    throw new Refusal("Please enter a name.", ResponseStatus.InvalidRequest);
                c.PayStars(RenameCost);
                c.Me.StadiumName = r.Text.Trim();
                return Api.Ok();
            });

            app.Post<OrderRequest>("Stadium/Build", (c, r) =>
            {
                var b = Building(c, r.Id);
                if (b.EffectName == "Places")
                    throw new Refusal("Places are built by number.", ResponseStatus.InvalidRequest);
                if (c.Me.Buildings.Any(x => x.IsUnderConstruction))
                    throw new Refusal("Another building is under construction.");
                if (b.CurrentValue >= b.MaxValue)
                    throw new Refusal($"{b.Name} has reached its top level.");
                if (NeedsOffice(c.Me, b))
                    throw new Refusal($"{b.Name} level {b.CurrentValue + 1} needs the office at level {b.CurrentValue + 1}.");
                if (r.IsPremium)
                    c.PayStars((long)b.UpgradeCostPremium);
                else
                    c.PayMoney((long)b.UpgradeCost, "Stadium", $"{b.Name} level {b.CurrentValue + 1}");
                Start(c, b, b.CurrentValue + 1, r.IsPremium ? 0 : (double)b.Duration * 60);
                return Api.Ok(new TextResponse { Text = b.BuildEnd ?? World.D(c.W.Now) });
            });

            app.Post<StadiumPlacesRequest>("Stadium/BuildPlaces", (c, r) =>
            {
                var orders = (r.Places ?? new List<StadiumPlacesOrder>()).Where(o => o.Count != 0).Select(o => (Order: o, Building: Building(c, o.Id))).ToList();
                if (orders.Count == 0 || orders.Any(o => o.Building.EffectName != "Places"))
                    throw new Refusal("Nothing to build.", ResponseStatus.InvalidRequest);
                if (orders.Any(o => o.Building.IsUnderConstruction))
                    throw new Refusal("The stadium is under construction.");
                if (orders.Any(o => o.Building.CurrentValue + o.Order.Count < 0 || o.Building.CurrentValue + o.Order.Count > o.Building.MaxValue))
                    throw new Refusal("That many places don't fit.", ResponseStatus.InvalidRequest);
                long money = orders.Sum(o => Math.Max(0, o.Order.Count) * (long)o.Building.UpgradeCost);
                long stars = (long)orders.Sum(o => Math.Max(0, o.Order.Count) * o.Building.UpgradeCostPremium);
                if (r.IsPremium)
                    c.PayStars(stars);
                else
                    c.PayMoney(money, "Stadium", "New places");
                // The parts are built one after another.
                double after = 0;
                foreach (var (order, b) in orders)
                {
                    double seconds = r.IsPremium ? 0 : (double)(Math.Abs(order.Count) * b.Duration) * 60;
                    Start(c, b, b.CurrentValue + order.Count, seconds, after);
                    after += seconds;
                }
                return Api.Ok(new StadiumPlacesResponse());
            });

            app.Post<IdRequest>("Stadium/Speedup", (c, r) =>
            {
                var b = Building(c, r.Id);
                if (!b.IsUnderConstruction)
                    throw new Refusal($"{b.Name} is not under construction.");
                c.PayStars(b.GetSpeedupPrice(SpeedupCostPerHour));
                c.W.Finish(b);
                return Api.Ok();
            });

            app.Post<RequestObject>("Stadium/GetUnderConstruction", (c, r) => Api.Ok(new UnderConstructionResponse { Building = c.Me.Buildings.FirstOrDefault(b => b.IsUnderConstruction) }));
        }

        /// <summary>A building other than the office and the stadium's places goes no higher than the office's level.</summary>
        private static bool NeedsOffice(Team t, BuildingData b) =>
            b.EffectName != "Places" && b.Id != Guids.Building_Office && b.CurrentValue + 1 > (t.Buildings.FirstOrDefault(x => x.Id == Guids.Building_Office)?.CurrentValue ?? 0);

        private static int GrassCost(Team t) => (int)(100 - t.Grass) * 500;

        private static BuildingData Building(Call c, Guid id) =>
            c.Me.Buildings.FirstOrDefault(b => b.Id == id) ?? throw new Refusal("No such building.", ResponseStatus.InvalidRequest);

        private static void Start(Call c, BuildingData b, int level, double seconds, double after = 0)
        {
            b.NewValue = level;
            if (seconds <= 0)
            {
                c.W.Finish(b);
                return;
            }
            b.IsUnderConstruction = true;
            b.TotalBuildSeconds = seconds;
            b.BuildEnd = World.D(c.W.Now.AddSeconds(after + seconds));
        }
    }
}
