/*
 * Lets the player pick a shirt number from 1 to 99 in a scrollable strip, using BaseScrollPopup's
 * _doneButton, _message and _container. Initialize binds the confirm button and the message. The
 * number rows are built in the Bind override after base.Bind. InitShirts reads ViewModel.Shirt for
 * every row, so a view model must be attached when Bind runs. Tapping a row highlights only that
 * row and writes its Number to SelectedNumber.
 */
using System;
using Android.Content;
using Android.Util;
using GALBERIX.Core;
using Android.Views;
using Android.Widget;
using Object = Java.Lang.Object;

namespace GALBERIX.Droid
{
	[ViewForAttribute(typeof(ChangeShirtPopupViewModel))]
    public class ChangeShirtPopup : BaseScrollPopup<ChangeShirtPopupViewModel>
    {
        public ChangeShirtPopup(Context context) : base(context)
        {
            Initialize();
        }

        public ChangeShirtPopup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public ChangeShirtPopup(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }
        
        #region Initialialization

        void Initialize()
        {
            Bind(_doneButton, "Title", "ConfirmButtonTitle");
            Bind(_doneButton, "IsPremium", "IsButtonPremium");
            Bind(_doneButton, "Value", "PriceValue");
            Bind(_message, "Text", "Message");
        }

        void InitShirts()
        {
            // Existing rows are removed first, so a second Bind leaves 99 rows rather than 198.
            _container.RemoveAllViews();
            for (var i = 1; i <= 99; i++)
            {
                var view = new ScrollTapItemView(Context)
                {
                    Image = ViewModel.Shirt,
                    Number = i,
                };
                view.Click += (object sender, EventArgs e) => { OnViewClicked(view); };
                _container.AddView(view);
            }
        }
        #endregion

        #region BasePopup

        protected override void Bind()
        {
            base.Bind();

            InitShirts();
        }
  
        #endregion

        #region Listeners

        void OnViewClicked(ScrollTapItemView view)
        {
            if (_container.ChildCount == 0)
            {
                return;
            }

            // Every row is unhighlighted first, the tapped one included, so the toggle that
            // follows always ends with the tapped row highlighted.
            for (var i = 0; i < _container.ChildCount; i++)
            {
                var viewToDisable = _container.GetChildAt(i) as ScrollTapItemView;
                if (viewToDisable.Clicked)
                {
                    viewToDisable.Clicked = false;
                }
            }

            view.Clicked = !view.Clicked;
            ViewModel.SelectedNumber = view.Number;
        }
        #endregion
    }
}
