/*
 * Player service operations with explicit numbers 0 to 17, each distinct, so adding or reordering
 * members leaves the existing numbers unchanged. Several names, such as SaveTeamTraining and
 * GetTraining, match ITrainingApi operations, but here they are only numbered labels.
 */
using GALBERIX.Core.Json;

namespace GALBERIX.Core
{
    public enum PlayerServiceMethod
    {
        GetPlayer = 0,
        SellPlayer = 1,
        ChangePlayerName = 2,
        ChangePlayerNameStars = 3,
        ChangePlayerShirtNr = 4,
        ChangePlayerShirtNrStars = 5,
        ChangePlayerOriginStars = 6,
        SaveTraining = 7,
        GetPlayerTrainingHistory = 8,
        SaveTrainingCamp = 9,
        HealPlayer = 10,
        BidPlayer = 11,
        FirePlayer = 12,
        SaveTeamTraining = 13,
        SaveIndividualPlayerTraining = 14,
        RenewIndividualPlayerTraining = 15,
        RenewAllIndividualPlayerTraining = 16,
        GetTraining = 17
    }
}
