/*
 * Presents a list of choices as SkillView rows and closes as soon as one is tapped. Initialize
 * finds the container. Each time the view model raises a change for SelectionItems, the rows are
 * rebuilt. A tap writes the row's index to SelectedIndex, reports any tutorial tag to
 * TutorialManager, and then closes with Done.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    [ViewForAttribute(typeof(SelectionPopupViewModel))]
    public class SelectionPopup : BasePopup<SelectionPopupViewModel>
    {
        #region Constructor

        public SelectionPopup(Context context) : base(context)
        {
            Initialize();
        }

        public SelectionPopup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public SelectionPopup(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        #endregion

        #region Initialization
        LinearLayout _container;

        void Initialize()
        {
            SetPopupContent(Resource.Layout.SelectionPopup);
            
            _container = FindViewById<LinearLayout>(Resource.Id.selectionPopupContainer);
        }

        #endregion

        #region BasePopup

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            if(propertyName == "SelectionItems")
            {
                // Rows are cleared before rebuilding, so a null SelectionItems leaves the list
                // empty.
                _container.RemoveAllViews();
                if (ViewModel.SelectionItems != null)
                {
                    for (var i = 0; i < ViewModel.SelectionItems.Length; i++)
                    {
                        var item = ViewModel.SelectionItems[i];
                        // Only the first row carries the "mainskill_set" tag, which OnViewClicked
                        // forwards to the tutorial manager. Every other row has a null tag and
                        // reports nothing.
                        var skillView = new SkillView(Context)
                        {
                            Text = item.Text,
                            ImageName = item.ImageName,
                            LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent),
                            Tag = i == 0 ? "mainskill_set" : null,
                        };
                        // i is copied into index because the for-loop variable is shared across
                        // iterations. Capturing i directly would make every row report
                        // SelectionItems.Length.
                        var index = i;
                        skillView.Click += (sender, e) => { OnViewClicked(skillView, index); };
                        _container.AddView(skillView);
                    }
                }
            }
        }

        void OnViewClicked(View view, int index)
        {
            // SelectedIndex is set before the popup closes, so the choice is already on the view
            // model when Done is reported.
            ViewModel.SelectedIndex = index;
            if(!string.IsNullOrEmpty(view.Tag?.ToString()))
            {
                TutorialManager.Instance.ControlActivated(view.Tag.ToString());
            }
            ClosePopup(PopupResult.Done);
        }

        #endregion
    }
}
