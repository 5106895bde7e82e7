// Stand-in for the game's backend (not the real server): the small tables the seeded state is made
// from (names, countries, catalogues, tutorial steps). Everything else is drawn from them by rules and a
// seeded random generator (World.cs).
using GALBERIX.Core;

namespace GALBERIX.GameServer
{
    internal static class Tables
    {
        public static readonly (string Name, string Short)[] Countries =
        {
            ("Germany", "de"), ("England", "gb"), ("Spain", "es"), ("France", "fr"), ("Italy", "it"), ("Portugal", "pt"),
            ("Russia", "ru"), ("Turkey", "tr"), ("Netherlands", "nl"), ("Brazil", "br"), ("Argentina", "ar"),
            ("Austria", "at"), ("Switzerland", "ch"), ("Poland", "pl"), ("Sweden", "se"), ("United States", "us"),
        };

        public static readonly string[] FirstNames =
        {
            "Adam", "Ben", "Carlos", "David", "Emil", "Felix", "Goran", "Hugo", "Ivan", "Jonas", "Karl", "Luca", "Marco",
            "Nico", "Oscar", "Paul", "Rafael", "Sami", "Tomas", "Umut", "Victor", "Willem", "Yann", "Zoran", "Bruno",
            "Diego", "Erik", "Filip", "Janek", "Leon",
        };

        public static readonly string[] LastNames =
        {
            "Albers", "Berger", "Costa", "Dumont", "Eriksen", "Fischer", "Garcia", "Hansen", "Ivanov", "Jansen", "Kowalski",
            "Lindqvist", "Moreau", "Novak", "Oliveira", "Petrov", "Quaresma", "Rossi", "Schmidt", "Torres", "Ulrich",
            "Vidal", "Weber", "Yilmaz", "Zeller", "Brandt", "Carvalho", "Dekker", "Esposito", "Fontaine", "Gruber",
            "Horvat", "Keller", "Lambert", "Meyer", "Nilsson", "Ortega", "Popescu", "Richter", "Santos",
        };

        public static readonly string[] Cities =
        {
            "Northbridge", "Eastwick", "Riverton", "Lakeside", "Westfield", "Stonehaven", "Millbrook", "Ashford", "Brookvale",
            "Clearwater", "Dunmore", "Elmstead", "Fairport", "Glenrock", "Highmoor", "Ironwood", "Kingsbay", "Longford",
            "Marlow", "Newhaven", "Oakridge", "Pinecrest", "Redcliff", "Silverdale", "Thornbury", "Underhill", "Valemont",
            "Windmere", "Yarrow", "Zephyr Bay",
        };

        public static readonly string[] ClubPatterns = { "FC {0}", "{0} United", "Sporting {0}", "{0} Athletic", "Real {0}", "{0} Rovers", "Dynamo {0}", "{0} City" };

        /// <summary>Tactics; each one counters the next two in the list (round).</summary>
        public static readonly string[] Tactics = { "Offensive", "Defensive", "Counter attack", "Pressing", "Possession", "Long balls" };

        public static readonly string[] SponsorFirst = { "Alpen", "Nordwind", "Blue Harbor", "Sunrise", "Iron Bridge", "Silver Lake", "Golden Field", "Red Mill" };
        public static readonly string[] SponsorSecond = { "Bank", "Motors", "Energy", "Telecom", "Brewery", "Airlines", "Insurance", "Foods" };

        public static readonly string[] ChatLines =
        {
            "Good luck everybody in the new season!", "Anyone up for a friendly tonight?", "My keeper saved two penalties today :)",
            "How do you get the stadium full every week?", "Build the fan shop early, it pays off.", "Looking for a good striker on the market.",
            "Who else is in the ladder this week?", "Great match yesterday, well played.", "Training camp or individual training, what do you think?",
            "Finally promoted!",
        };

        /// <summary>Shirts and emblems of the equipment shop: image name and price in stars.</summary>
        public static readonly (string Image, int Cost)[] Shirts =
        {
            ("trikot1", 0), ("trikot2", 0), ("trikot3", 20), ("trikot4", 20), ("trikot5", 30), ("trikot6", 30), ("trikot7", 40), ("trikot8", 50),
        };

        public static readonly (string Image, int Cost)[] Emblems =
        {
            ("wappen01", 0), ("wappen02", 15), ("wappen03", 15), ("wappen04", 25), ("wappen05", 25), ("wappen06", 35), ("wappen07", 35), ("wappen08", 50),
        };

        /// <summary>Shop products: section 0 star packs (store), 1 free stars, 2 medipacks for stars.</summary>
        public static readonly ProductData[] Products =
        {
            new ProductData { Identifier = "stars_100", Section = 0, Image = "shop_stars_1", Action = "Buy", GTStars = 100 },
            new ProductData { Identifier = "stars_250", Section = 0, Image = "shop_stars_2", Action = "Buy", GTStars = 250 },
            new ProductData { Identifier = "stars_600", Section = 0, Image = "shop_stars_3", Action = "Buy", GTStars = 600 },
            new ProductData { Identifier = "Free_Stars_Email", Section = 1, Image = "shop_free_email", Action = "Connect", GTStars = 10 },
            new ProductData { Identifier = "Free_Stars_Facebook", Section = 1, Image = "shop_free_facebook", Action = "Connect", GTStars = 20 },
            new ProductData { Identifier = "medipacks_5", Section = 2, Image = "shop_medipack_1", Action = "Buy", Cost = 10, Medipacks = 5 },
            new ProductData { Identifier = "medipacks_15", Section = 2, Image = "shop_medipack_2", Action = "Buy", Cost = 25, Medipacks = 15 },
        };

        /// <summary>Stadium buildings: id, name, effect, max level, start level, base cost; the three stadium parts are counted in places; the parking buildings are made from their Guids' names.</summary>
        public static readonly (Guid Id, string Name, string Effect, int Max, int Start, int Cost)[] Buildings = new[]
        {
            (Guids.Building_StadiumStands, "Stands", "Places", 20000, 8000, 40),
            (Guids.Building_StadiumSeats, "Seats", "Places", 15000, 3000, 90),
            (Guids.Building_StadiumVips, "VIP boxes", "Places", 500, 20, 1500),
            (Guids.Building_Fanshop, "Fan shop", "Income", 20, 2, 60000),
            (Guids.Building_Office, "Office", "Scouting", 20, 3, 50000),
            (Guids.Building_Museum, "Museum", "Fans", 20, 0, 80000),
            (Guids.Building_Hotel, "Hotel", "Income", 20, 0, 120000),
            (Guids.Building_MedCenter, "Medical centre", "Healing", 20, 1, 70000),
            (Guids.Building_FitnessStudio, "Fitness studio", "Training", 20, 1, 65000),
            (Guids.Building_YouthCenter, "Youth centre", "Talents", 20, 0, 90000),
            (Guids.Building_PublicView, "Public viewing", "Fans", 20, 0, 55000),
            (Guids.Building_TrainingCenter, "Training centre", "Training", 20, 1, 100000),
        }.Concat(from p in new (string Kind, string Name, int Count, int Cost)[] { ("Garage", "Parking garage", 7, 50000), ("Space", "Car park", 20, 20000), ("Vip", "VIP car park", 6, 10000) }
                 from i in Enumerable.Range(1, p.Count)
                 select ((Guid)typeof(Guids).GetField($"Building_Parking{p.Kind}{i}").GetValue(null), $"{p.Name} {i}", "Parking", 10, 0, p.Cost)).ToArray();

        /// <summary>Tutorial steps in order: topic, menu, tab, control to highlight (a step with a control has no popup: tapping the control ends it), text.</summary>
        public static readonly (string Topic, MenuItemIdentifier Menu, int Tab, string Control, string Title, string Message, int Stars)[] Tutorial =
        {
            ("General#1", MenuItemIdentifier.Team, 0, "", "Welcome", "Welcome to your new club! I am your assistant and will show you around. Tap Sponsors to see who wants to pay us.", 0),
            ("General#2", MenuItemIdentifier.Team, 0, "tab_sponsors", "", "", 0),
            ("General#3", MenuItemIdentifier.Team, 1, "", "Our sponsors", "A sponsor has made us an offer. Accept it to get money after every match.", 0),
            ("Reward#1", MenuItemIdentifier.Team, 0, "", "Well done", "That's the tour. Here are some stars to start with!", 10),
        };
    }
}
