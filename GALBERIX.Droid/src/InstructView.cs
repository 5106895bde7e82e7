/*
 * Tab page that inflates the instructions layout into itself. When its tab goes away, it closes
 * the combo box menu so the menu is not left open over another tab.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace GALBERIX.Droid
{
    public class InstructView : FrameLayout, ITabView
    {
        public InstructView(Context context) : base(context)
        {
            Initialize();
        }

        public InstructView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public InstructView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
            // With attachToRoot true, the layout's views become children of this FrameLayout,
            // which lets FindViewById below find the combo box.
            LayoutInflater.From(Context).Inflate(Resource.Layout.layout_instructions, this, true);
        }

        public void OnTabDisappearing()
        {
            FindViewById<ComboBox>(Resource.Id.combo_box).CloseMenu();
        }
    }
}
