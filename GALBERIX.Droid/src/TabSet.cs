/*
 * Holds a pair of text views, one for the active tab and one for the inactive tab.
 */
using Android.Content;
using Android.Widget;

namespace GALBERIX.Droid
{
    public class TabSet
    {
        public TextView ActiveTab { get; set; }
        public TextView InactiveTab { get; set; }
    }
}
