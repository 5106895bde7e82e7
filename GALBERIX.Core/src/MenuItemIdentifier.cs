/*
 * Menu entries numbered 0 to 17. This is the type ITutorialController.NavigateTo takes and
 * GetCurrentMenuItem returns, and None = 0 is also the value of an unset field.
 */
namespace GALBERIX.Core
{
    public enum MenuItemIdentifier
    {
        None = 0,
        Shop = 1,
        Videos = 2,
        Team = 3,
        Player = 4,
        Formation = 5,
        Transfermarket = 6,
        League = 7,
        Finance = 8,
        Stadium = 9,
        Live = 10,
        Friends = 11,
        Support = 12,
        Settings = 13,
        Training = 14,
        Youth = 15,
        Ladder = 16,
        Equipment = 17
    }
}
