/*
 * Declares a large store of cached game state and helpers. It holds Json snapshots of the user,
 * team, player, league, stadium, cup, sponsor and bookings, many of them paired with a separate UI
 * copy, plus last-update timestamps and read-only NeedsUpdate flags. Alongside these are date,
 * ranking, team mood, crest and kit image name, and player strength helpers. The Obsolete
 * attribute marks every use of the interface with a warning saying it must not be used on Android.
 */
using System;
using System.Collections.Generic;

using GALBERIX.Core.Json.Member;
using GALBERIX.Core.Json;
using JsonPlayer = GALBERIX.Core.Json.JsonPlayer;
using JsonSponsor = GALBERIX.Core.Json.JsonSponsor;
using JsonStadium = GALBERIX.Core.Json.JsonStadium;
using JsonTeam = GALBERIX.Core.Json.JsonTeam;

namespace GALBERIX.Core
{
    [Obsolete("This service must not be used in Android")]
    public interface ICoreHelperService
    {
        Action OnUpdateBudget { get; set; }

        DateTime? SpecialOfferDate { get; set; }

        /// <summary>
        /// Timestamps are nullable, so null can mean no load has happened yet. The NeedsUpdate
        /// flags below are read-only, so their staleness rule lives in the implementation.
        /// </summary>
        DateTime? JsonTeamLastUpdate { get; set; }
        DateTime? JsonSponsorLastUpdate { get; set; }
        DateTime? JsonPlayerLastUpdate { get; set; }
        DateTime? JsonBookingsLastUpdate { get; set; }
        DateTime? JsonLeagueLastUpdate { get; set; }
        DateTime? JsonUserLastUpdate { get; set; }
        DateTime? TransfermarketFavouritesLastUpdate { get; set; }

        bool IsInitialAppLaunch { get; set; }
        bool JsonUserNeedsUpdate { get; }

        /// <summary>
        /// JsonDefinitionsNeedsUpdate, JsonCupNeedsUpdate and JsonLeagueUINeedsUpdate have no
        /// matching LastUpdate property on this interface.
        /// </summary>
        bool JsonDefinitionsNeedsUpdate { get; }

        bool JsonTeamNeedsUpdate { get; }

        bool TransfermarketFavouritesNeedsUpdate { get; }

        bool JsonLeagueNeedsUpdate { get; }

        bool JsonLeagueUINeedsUpdate { get; }

        bool JsonSponsorNeedsUpdate { get; }

        bool JsonBookingsNeedsUpdate { get; }

        bool JsonPlayerNeedsUpdate { get; }
        bool JsonCupNeedsUpdate { get; }

        bool JsonStadiumNeedsUpdate { get; }

        /// <summary>
        /// The settable ServerDateOffset sits beside GetServerDateOffset, which computes an offset
        /// from a date string.
        /// </summary>
        double ServerDateOffset { get; set; }

        int CurrentTestGameStrength { get; set; }

        JsonUser JsonUser { get; set; }
        /// <summary>
        /// The UI variants are separate properties of the same type. Replacing one object does not
        /// replace its partner.
        /// </summary>
        JsonUser JsonUserUI { get; set; }
        JsonDefinitions JsonDefinitions { get; set; }
        JsonPlayer JsonPlayer { get; set; }

        JsonPlayer JsonPlayerUI { get; set; }

        Action OnJsonTeamChanged { get; set; }
        JsonTeam JsonTeam { get; set; }
        JsonSettings JsonSettings { get; set; }

        JsonTeam JsonTeamUI { get; set; }

        JsonLeague JsonLeague { get; set; }

        JsonDate JsonDate { get; set; }

        /// <summary>
        /// Qualified as Json.JsonCup because a different JsonCup exists in Json.Member, and
        /// GetCupRoundText takes that one.
        /// </summary>
        Json.JsonCup JsonCup { get; set; }

        JsonSponsor JsonSponsor { get; set; }

        JsonLeague JsonLeagueUI { get; set; }

        JsonBookings JsonBookings { get; set; }

        JsonPlayer TransfermarketBids { get; set; }

        JsonSearchTransfermarket TransfermarketResult { get; set; }

        /// <summary>
        /// Two player lists of the same type: BeforeStatePlayers and CurrentStatePlayers.
        /// </summary>
        List<JsonExtendedPlayer> BeforeStatePlayers { get; set; }

        List<JsonExtendedPlayer> CurrentStatePlayers { get; set; }

        JsonStadium JsonStadium { get; set; }
        JsonStadium JsonStadiumUI { get; set; }

        /// <summary>
        /// The stadium timestamp is declared apart from the other LastUpdate properties but belongs
        /// with them.
        /// </summary>
        DateTime? JsonStadiumLastUpdate { get; set; }

        bool StadiumIsInBuildMode();

        Guid GetTeamId();

        string GetTeamName();

        double GetServerDateOffset(string date);

        string GetManagerRanking(decimal ranking, bool raw = false);

        DateTime GetDate();

        string GetDateText(DateTime? date, bool includeTime);

        DateTime? ParseDate(String date);

        string GetTeamMood(decimal mood);

        string GetWappenImageName(JsonTeam team);

        int GetFavouritePositionIndex(JsonExtendedPlayer player);

        string GetHomeTrikot(Guid teamID);

        string GetWappenImageName(string logo, bool isPremium);
        /// <summary>
        /// The three-argument overload adds a size choice. A third overload takes a whole JsonTeam
        /// instead.
        /// </summary>
        string GetWappenImageName(string logo, bool isPremium, bool isSmall);

        string GetFavouritePosition(int position);

        string GetAwayTrikot(Guid teamID);

        bool DateContainsText(string date);

        string GetCupRoundText(Json.Member.JsonCup cup);

        /// <summary>
        /// Read-only here, while IAuthService exposes a settable Token.
        /// </summary>
        string Token { get; }

        int GetManagerRankIndex(decimal ranking);

        JsonExtendedPlayer CopyPlayer(JsonExtendedPlayer player);

        decimal GetPlayerStrengthByPositionID(JsonExtendedPlayer player, Guid positionID);

        decimal GetMoodModifier();

        int GetStadiumLevelID();

        /// <summary>
        /// GetStadiumLevelID has a parameterless form and a form taking isMe. GetStadiumLevelID2 is
        /// a separate method that also takes isMe.
        /// </summary>
        int GetStadiumLevelID(bool isMe);

        decimal GetStadiumSize(bool isMe);

        int GetStadiumLevelID2(bool isMe);


        List<Skill> GetPlayerSkills(JsonExtendedPlayer player);
    }
}
