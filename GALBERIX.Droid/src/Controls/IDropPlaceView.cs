/*
 * Gives a view a readable and writable integer Value.
 */
namespace GALBERIX.Droid.Controls
{
    internal interface IDropPlaceView
    {
        int Value { get; set; }
    }
}
