/*
 * Edits four lineup selections, Penalty, Captain, Corner and Freekick, through combo boxes filled
 * from the view model's Players list. Initialize loads the layout and makes the done button close
 * the popup with Done. The Bind override runs the base bindings first. It then gives each combo
 * box the Players list and binds its SelectedValue to the matching view-model property.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    [ViewForAttribute(typeof(LineupOptionsPopupViewModel))]
    public class LineupOptionsPopup : BasePopup<LineupOptionsPopupViewModel>
    {
        public LineupOptionsPopup(Context context) : base(context)
        {
            Initialize();
        }

        public LineupOptionsPopup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public LineupOptionsPopup(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        void Initialize()
        {
            SetPopupContent(Resource.Layout.LineupOptionsPopup);
            PopupContent.FindViewById<Button>(Resource.Id.lineupOptionsDone).Click += OnDoneButtonClicked;
        }

        void OnDoneButtonClicked(object sender, EventArgs eventArgs)
        {
            ClosePopup(PopupResult.Done);
        }

        #region BasePopup
        protected override void Bind()
        {
            base.Bind();
            BindComboBox(Resource.Id.lineupOptionsPenaltySpinner, "Penalty");
            BindComboBox(Resource.Id.lineupOptionsCaptainSpinner, "Captain");
            BindComboBox(Resource.Id.lineupOptionsCornerSpinner, "Corner");
            BindComboBox(Resource.Id.lineupOptionsFreekickSpinner, "Freekick");
        }

        private void BindComboBox(int comboBoxId, string selectedItemPropertyName)
        {
            var comboBox = PopupContent.FindViewById<ComboBox>(comboBoxId);
            // All four combo boxes receive the same Players collection as their Items. Items is
            // assigned before SelectedValue is bound.
            comboBox.Items = ViewModel.Players;
            Bind(comboBox, "SelectedValue", selectedItemPropertyName);
        }

        #endregion

    }
}
