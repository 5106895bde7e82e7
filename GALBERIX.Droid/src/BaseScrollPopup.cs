/*
 * Builds a popup whose content is a horizontally scrolling row with left and right arrow images, a
 * done button and a message text. Each constructor inflates the shared layout and wires the click
 * handlers, so the protected container, button and message are ready for subclasses once base
 * construction returns. Arrow clicks smoothly scroll by 80% of the visible width, and the done
 * button closes the popup with PopupResult.Done.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using GALBERIX.Core;
using System;

namespace GALBERIX.Droid
{
    public class BaseScrollPopup<T> : BasePopup<T> where T : BasePopupViewModel
    {
        protected LinearLayout _container;
        protected GTButton _doneButton;
        protected TextView _message;
        HorizontalScrollView _scroll;
        ImageView _arrowLeft;
        ImageView _arrowRight;

        public BaseScrollPopup(Context context) : base(context)
        {
            Initialize();
        }

        public BaseScrollPopup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public BaseScrollPopup(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
            // This must run before the lookups below, because they search PopupContent for their
            // views.
            SetPopupContent(Resource.Layout.scroll_popup);

            _scroll = PopupContent.FindViewById<HorizontalScrollView>(Resource.Id.scroll);
            _container = PopupContent.FindViewById<LinearLayout>(Resource.Id.container);
            _doneButton = PopupContent.FindViewById<GTButton>(Resource.Id.doneButton);
            _arrowLeft = PopupContent.FindViewById<ImageView>(Resource.Id.arrowLeft);
            _arrowRight = PopupContent.FindViewById<ImageView>(Resource.Id.arrowRight);
            _arrowLeft.Click += OnArrowLeftClicked;
            _arrowRight.Click += OnArrowRightClicked;
            _doneButton.Click += OnDoneButtonClicked;
            _message = PopupContent.FindViewById<TextView>(Resource.Id.message);
        }

        void OnDoneButtonClicked(object sender, EventArgs eventArgs)
        {
            ClosePopup(PopupResult.Done);
        }

        void OnArrowRightClicked(object sender, EventArgs eventArgs)
        {
            // With a 1000 px wide scroll view this moves 800 px, so 200 px of the earlier view
            // stays on screen; the cast truncates fractional pixels.
            _scroll.SmoothScrollBy((int)(_scroll.Width * 0.8), 0);
        }

        void OnArrowLeftClicked(object sender, EventArgs eventArgs)
        {
            // The value is negated after the cast, so a left step is exactly as long as a right
            // step.
            _scroll.SmoothScrollBy(-(int)(_scroll.Width * 0.8), 0);
        }
    }
}
