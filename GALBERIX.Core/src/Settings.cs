/*
 * Holds app-wide constants and read-only values: the default server error text, requested login
 * permissions, realtime and support-service keys, the client capability list, bid increments and
 * thresholds, timeouts, ladder stamina, lineup status codes, match timing, player age, market
 * symbols and grass quality cap.
 */
using System;

namespace GALBERIX.Core
{

    public static class Settings
    {
        public const string DefaultServerError = "failed";

        /// <summary>
        /// Being expression-bodied, this property builds a new array on every read, so a caller
        /// that changes its copy affects no other reader.
        /// </summary>
        public static String[] FacebookExtendedPermissions => new String[] { "public_profile", "email" };

        //Pubnub key
        public const string PubnubPublishKey = "YOUR_PUBNUB_PUBLISH_KEY";
        public const string PubnubSubscribeKey = "YOUR_PUBNUB_SUBSCRIBE_KEY";

        //Helpshift
        public const string HelpshiftApiKey = "YOUR_HELPSHIFT_API_KEY";
        public const string HelpshiftDomainName = "gamestudio.helpshift.example";
        public const string HelpshiftAppId = "YOUR_HELPSHIFT_APP_ID";

        /// <summary>
        /// A single comma-separated string with no spaces, sent as one value rather than as a list.
        /// </summary>
        public const string Capabilities = "youthlist,htmligm,friendlist,indtrainings";

        /// <summary>
        /// Decimal keeps money arithmetic exact; for example, 5,000 × 1.03 gives exactly 5,150 with
        /// no rounding drift.
        /// </summary>
        public readonly static decimal StartBidIncrement = 5_000M;
        public readonly static decimal BidIncrementFactor = 1.03M;

        //Timeouts
        public const int TIMEOUT = 10;
        public const int LOGIN_TIMEOUT = 10;
        public const int TRANSFERMARKET_TIMEOUT = 5;

        //Ladder
        public const int LadderStaminaCost = 25;
        public const int LadderStaminaMax = 100;

        //Bids
        public const int BidRange1 = 100_000;
        public const int BidRange2 = 150_000;

        //Lineup
        public const int LineupStatus_OK = 0;
        public const int LineupStatus_Incomplete = 1;
        public const int LineupStatus_NoLineup = 2;

        public const int MatchFullTimeMinutes = 115;
        public const int LineupChangeMinutesBeforeMatch = 60;

        //Players
        public const int OldPlayerAge = 34;

        //Market
        public const string SymbolPremium = "⭐";
        public const string SymbolMoney = "€";

        public const int MaxGrassQuality = 100;
    }
}
