/*
 * Renders a table cell showing a team name and strength stars. Every constructor calls Initialize,
 * which finds both child views. Update copies a TeamInfoCell's values into them.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    public class TeamInfoCellView : FrameLayout, ICellView
    {
        private TextView _teamName;
        private GTStrengthStarsView _teamStars;

        public TeamInfoCellView(Context context) : base(context)
        {
            Initialize();
        }

        public TeamInfoCellView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public TeamInfoCellView(Context context, IAttributeSet attrs,
            int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Initialize();
        }

        public TeamInfoCellView(Context context, IAttributeSet attrs,
                int defStyleAttr, int defStyleRes) :
            base(context, attrs, defStyleAttr, defStyleRes)
        {
            Initialize();
        }

        protected TeamInfoCellView(IntPtr javaReference, JniHandleOwnership transfer) :
            base(javaReference, transfer)
        {
            Initialize();
        }

        private void Initialize()
        {
            // The layout is inflated into this view only when it has no children yet. When
            // children are already present, those are searched instead, so the layout is never
            // added twice. Inflate with attach set to true returns this view itself.
            var root = ChildCount > 0 ? this : LayoutInflater.From(Context).Inflate(Resource.Layout.teamInfoCellView, this, true);

            _teamName = root.FindViewById<TextView>(Resource.Id.teamName);
            _teamStars = root.FindViewById<GTStrengthStarsView>(Resource.Id.teamStars);
            // The star view is put into team mode once here; Update only changes Strength.
            _teamStars.ForPlayer = false;
        }

        public void Update(TableCell tableCell)
        {
            // Any other TableCell type, and null, is ignored, leaving the previous values on
            // screen.
            if (!(tableCell is TeamInfoCell teamNameCell)) return;

            _teamName.Text = teamNameCell.TeamName;
            _teamStars.Strength = teamNameCell.TeamStars;
        }
    }
}
