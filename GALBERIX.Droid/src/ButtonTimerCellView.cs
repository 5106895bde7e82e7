/*
 * Shows a table cell's countdown and, once the countdown runs out, replaces it with a button built
 * from the same cell. Update copies the ButtonTimerCell's button settings onto a hidden GTButton
 * and passes the cell's end date to the base timer. OnTimerFinished, which overrides the base
 * timer, then reveals the button and changes this view's visibility. The button changes are queued
 * onto the main thread.
 */
using Android.Animation;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

using GALBERIX.Core;

namespace GALBERIX.Droid
{
    public class ButtonTimerCellView : BaseTimer
    {
        private GTButton _button;

        protected override int CellLayoutId => Resource.Layout.ButtonTimerView;

        protected override int TimeViewId => Resource.Id.ButtonTimerView_time;

        public ButtonTimerCellView(Context context) : base(context)
        {
            Initialize();
        }

        public ButtonTimerCellView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public ButtonTimerCellView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Initialize();
        }

        public ButtonTimerCellView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Initialize();
        }

        protected ButtonTimerCellView(System.IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Initialize();
        }

        private void Initialize()
        {
            // The button is looked up among this view's descendants. If the id is not found,
            // _button stays null and the later main-thread updates throw.
            _button = FindViewById<GTButton>(Resource.Id.ButtonTimerView_button);
        }

        protected override void OnTimerFinished()
        {
            Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
            {
                _button.Visibility = ViewStates.Visible;
                SetVisibility(ViewStates.Invisible);
            });
        }

        public override void Update(TableCell tableCell)
        {
            // A cell of any other type is ignored, and the view keeps what it showed before.
            if (!(tableCell is ButtonTimerCell cell))
            {
                return;
            }

            Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
            {
                // The button is hidden first so that it only appears when the timer finishes, and
                // a reused cell does not keep showing the previous cell's button.
                _button.Visibility = ViewStates.Invisible;
                _button.ButtonType = cell.ButtonType;
                _button.Title = cell.Text;
                _button.Value = cell.Value;
                _button.Command = cell.Command;
                _button.CommandParameter = cell.CommandParameter;
            });

            // EndDate is set outside the queued block. The timer therefore gets the new end date
            // at once, possibly before the button fields are filled.
            EndDate = cell.EndDate;
        }
    }
}
