/*
 * Player action kinds numbered implicitly from None = 0 to Shot = 6.
 */
namespace GALBERIX.Core
{
    public enum PlayersActionType
    {
        None,
        RedCard,
        YellowCard,
        Ball,
        Medikit,
        Foul,
        Shot
    }
}
