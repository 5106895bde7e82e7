/*
 * Shows a scrollable list of countries for choosing an origin, using BaseScrollPopup's
 * _doneButton, _message and _container. Initialize binds the done button and the message once. The
 * country rows are rebuilt whenever the view model raises a change for Countries. Tapping a row
 * makes it the only highlighted one and stores its country as SelectedOrigin.
 */
using System;
using Android.Content;
using Android.Util;
using GALBERIX.Core;
using Android.Views;
using Android.Widget;

namespace GALBERIX.Droid
{
    [ViewForAttribute(typeof(ChangeOriginPopupViewModel))]
    public class ChangeOriginPopup : BaseScrollPopup<ChangeOriginPopupViewModel>
    {
        public ChangeOriginPopup(Context context) : base(context)
        {
            Initialize();
        }

        public ChangeOriginPopup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public ChangeOriginPopup(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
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

        #endregion

        #region BasePopup

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == "Countries")
            {
                // Clearing first means a repeated Countries notification replaces the rows instead
                // of appending duplicates. A null list leaves the container empty.
                _container.RemoveAllViews();
                if (ViewModel.Countries != null)
                {
                    for (var i = 0; i < ViewModel.Countries.Count; i++)
                    {
                        var countrie = ViewModel.Countries[i];
                        // The flag image name is built from the country's Short value, so a Short
                        // of "de" gives "flag_de".
                        var view = new ScrollTapItemView(Context)
                        {
                            Name = countrie.Name,
                            Image = "flag_"+countrie.Short,
                        };
                        // The lambda captures countrie, which is declared inside the loop body, so
                        // each row reports its own country.
                        view.Click += (object sender, EventArgs e) => { OnViewClicked(view, countrie); };
                        _container.AddView(view);
                    }
                }
            }
        }

        void OnViewClicked(ScrollTapItemView view, CountryData origin) {
            if (_container.ChildCount == 0) {
                return;
            }

            // Every row's highlight is cleared first, including the tapped row's, so the toggle
            // below always leaves the tapped row highlighted.
            for (var i = 0; i < _container.ChildCount; i++) {
                var viewToDisable = _container.GetChildAt(i) as ScrollTapItemView;
                if (viewToDisable.Clicked) {
                    viewToDisable.Clicked = false;
                }
            }

            view.Clicked = !view.Clicked;
            ViewModel.SelectedOrigin = origin;
        }
        #endregion
    }
}
