/*
 * Tab strip button with a title and a numeric badge. Setting NotificationsCount shows or hides the
 * badge and caps its text at "99+". Each button plays the button sound when touched.
 */
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    public class TabButton : FrameLayout
    {
        private TextView _title;
        private TextView _badge;

        /// <summary>
        /// Reads and writes the inner text view directly; no copy is kept.
        /// </summary>
        public string Title
        {
            get => _title.Text;
            set => _title.Text = value;
        }

        /// <summary>
        /// Write-only. Positive counts show the badge; zero or negative hides it. For example, 5
        /// shows "5", 150 shows "99+", and -1 hides it.
        /// </summary>
        public int NotificationsCount
        {
            set
            {
                if (value > 0)
                {
                    _badge.Text = value > 99 ? "99+" : value.ToString();
                    _badge.Visibility = ViewStates.Visible;
                }
                else
                {
                    _badge.Visibility = ViewStates.Gone;

                }
            }
        }

        public TabButton(Context context) : base(context)
        {
            Initialize();
        }

        public TabButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public TabButton(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
           Initialize();
        }

        private void Initialize()
        {
            var view = LayoutInflater.FromContext(Context).Inflate(Resource.Layout.layout_tab_button, this, true);
            _title = view.FindViewById<TextView>(Resource.Id.tv_name);
            _badge = view.FindViewById<TextView>(Resource.Id.tv_batch);

            // Starts with the badge hidden, whatever the layout declares.
            NotificationsCount = 0;

            this.SetSoundEffect(Sounds.Button);
        }
    }
}
