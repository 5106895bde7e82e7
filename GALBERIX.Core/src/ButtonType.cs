/*
 * Visual styles of a popup button, for example CancelButtonType.
 */
namespace GALBERIX.Core
{
    public enum ButtonType
    {
        None,
        Standart,
        Premium,
        Inactive,
        Cancel,
        Primary,
        Ghost,
        Transparent
    }
}
