/*
 * A details screen for a scouted player, bound to a ScoutingDetailsViewModel. Initialize sets the
 * layout content first. It then binds the player model view and the specifications view to the
 * view model's Player, a translated recruit button to RecruitCommand, and the skills view to
 * Skills.
 */
using Android.Content;
using Android.Util;
using GALBERIX.Core;
using Android.Views;
using Android.Widget;

namespace GALBERIX.Droid
{
    public class ScoutingDetailsView : BaseView<ScoutingDetailsViewModel>
    {
        public ScoutingDetailsView(Context context) : base(context)
        {
            Initialize();
        }

        public ScoutingDetailsView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        public ScoutingDetailsView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        private void Initialize()
        {
            // SetContent has to run first, because the FindViewById calls below search the content
            // it places.
            SetContent(Resource.Layout.ScoutingDetailsView);

            var playerView = FindViewById<PlayerModelView>(Resource.Id.ScoutingDetailsView_player);
            playerView.Trikot = string.Empty;
            playerView.ShowHealButton = false;
            Bind(playerView, nameof(playerView.PlayerData), nameof(ViewModel.Player));

            var playerSpecificationsView = FindViewById<PlayerSpecifications>(Resource.Id.ScoutingDetailsView_playerSpecifications);
            playerSpecificationsView.HideContract();
            Bind(playerSpecificationsView, nameof(playerSpecificationsView.PlayerData), nameof(ViewModel.Player));

            var recruitButton = FindViewById<Button>(Resource.Id.ScoutingDetailsView_recruit);
            recruitButton.Text = "Recruit".Translate();
            recruitButton.Visibility = ViewStates.Visible;
            // ViewModel.RecruitCommand is read here during construction, so the base class must
            // already have a view model at this point.
            Bind(recruitButton, ViewModel.RecruitCommand, null);

            Bind(Resource.Id.ScoutingDetailsView_skills, nameof(ViewModel.Skills), nameof(ViewModel.Skills));
        }
    }
}
