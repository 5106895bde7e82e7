/*
 * Three popup enums for background, result and size. None is 0 in the first two and Small is 0 in
 * PopupSize, so those are the values of an unset field.
 */
namespace GALBERIX.Core
{
    public enum PopupBackground
    {
        None = 0,
        Green = 1,
        Orange = 2,
        Blue = 3,
        Spotlights = 4,
        Dark = 5,
    }

    public enum PopupResult
    {
        None = 0,
        Closed = 1,
        Canceled = 2,
        Done = 3,
        SubAction1 = 4
    }

    public enum PopupSize
    {
        Small = 0,
        Medium = 1,
        Large = 2,
    }
}
