/*
 * Shows a building popup whose content comes from the BuildingPopup layout and whose views are
 * wired to view-model properties and commands through the base class's Bind overloads. Each
 * constructor calls Initialize to load the layout. The overridden Bind then attaches bindings to
 * views looked up inside PopupContent, so the layout has to be set before Bind runs. Several views
 * share one source property: CanBuild drives the visibility of the level-up, level indicator,
 * price and duration views and both build buttons. TimerIsRunning drives the progress area, the
 * remaining-time text and the speed-up button.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using GALBERIX.Core;
using Object = Java.Lang.Object;


namespace GALBERIX.Droid
{
    [ViewForAttribute(typeof(BuildingPopupViewModel))]
    public class BuildingPopup : BasePopup<BuildingPopupViewModel>
    {
        #region Constructor

        /// <summary>
        /// All three constructors call Initialize, so a popup created from code and one inflated
        /// from XML get the same content.
        /// </summary>
        public BuildingPopup(Context context) : base(context)
        {
            Initialize();
        }

        public BuildingPopup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public BuildingPopup(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        #endregion

        #region Initialization

        void Initialize()
        {
            SetPopupContent(Resource.Layout.BuildingPopup);
        }

        #endregion

        #region BasePopup
        /// <summary>
        /// Views used once are bound by resource id. Views that need a command, extra setup or
        /// several bindings are looked up first and bound through the returned instance.
        /// </summary>
        protected override void Bind()
        {
            Bind(Resource.Id.buildingImage, "ImageName", "ImageName");
            Bind(Resource.Id.buildingDescription, "Text", "Description");
            Bind(Resource.Id.levelIndicatorText, "Text", "LevelText");
            Bind(Resource.Id.buildingLevelUpLayout, "Visibility", "CanBuild", x => x.ToVisibility());
            Bind(Resource.Id.levelIndicatorLayout, "Visibility", "CanBuild", x => x.ToVisibility());
            Bind(Resource.Id.durationText, "Visibility", "CanBuild", x => x.ToVisibility());
            Bind(Resource.Id.priceLabel, "Visibility", "CanBuild", x => x.ToVisibility());
            // buildingLevelUpText and priceLabel each get two bindings, one for Visibility here
            // and one for Text further down, so both must stay in the layout.
            Bind(Resource.Id.buildingLevelUpText, "Visibility", "CanBuild", x => x.ToVisibility());
            Bind(Resource.Id.effectText, "Text", "Effect");
            Bind(Resource.Id.earningsText, "Text", "Profit");
            Bind(Resource.Id.buildingLevelUpText, "Text", "ProfitIncrease");
            Bind(Resource.Id.priceText, "Text", "Cost");
            Bind(Resource.Id.priceLabel, "Text", "CostIncrease");
            Bind(Resource.Id.durationText, "Text", "Duration");
            Bind(Resource.Id.progressLayout, "Visibility", "TimerIsRunning", x => x.ToVisibility());
            // BuildProgress is shown with two decimals and a percent sign, so a value of 42.5
            // displays as 42.50% (the decimal separator follows the current culture).
            Bind(Resource.Id.progressText, "Text", "BuildProgress", x => string.Format("{0:N2}%", x));
            var warningIcon = PopupContent.FindViewById<ImageView>(Resource.Id.infoButton);
            Bind(warningIcon, "Visibility", "HasWarning", x => x.ToVisibility(), false);
            Bind(warningIcon, ViewModel.ShowWarningCommand);
            var progressBar = PopupContent.FindViewById<GTProgressBar>(Resource.Id.buildProgressBar);
            // The bar's maximum of 100 matches the percent scale used by the progress text. Both
            // views read the same BuildProgress value.
            progressBar.MaxValue = 100;
            Bind(progressBar, "Progress", "BuildProgress");
            var timeLeftTextView = PopupContent.FindViewById<TextView>(Resource.Id.timeLeftTextView);
            Bind(timeLeftTextView, "Text", "TimeLeftText");
            Bind(timeLeftTextView, "Visibility", "TimerIsRunning", x => x.ToVisibility());
			var buildButton = PopupContent.FindViewById<GTButton>(Resource.Id.buildButton1);
            Bind(buildButton, "Value", "EuroPrice");
            Bind(buildButton, ViewModel.BuildCommand);
            BindButton(buildButton);
            var premiumBuildButton = PopupContent.FindViewById<GTButton>(Resource.Id.buildButton2);
            Bind(premiumBuildButton, "Value", "PremiumPrice");
            Bind(premiumBuildButton, ViewModel.PremiumBuildCommand);
            BindButton(premiumBuildButton);
            var speedUpButton = PopupContent.FindViewById<GTButton>(Resource.Id.speedUpButton);
            Bind(speedUpButton, "Value", "SpeedupPrice");
            Bind(speedUpButton, "Visibility", "TimerIsRunning", x => x.ToVisibility());
            // The speed-up command receives the bound Building's Data as its parameter, not the
            // Building itself.
            Bind(speedUpButton, "CommandParameter", "Building", x => (x as Building).Data);
            Bind(speedUpButton, ViewModel.SpeedupCommand);
            var lockImage = PopupContent.FindViewById<View>(Resource.Id.lockedImage);
            Bind(lockImage, "Visibility", "IsLockVisible", x => x.ToVisibility(), false);
            Bind(lockImage, ViewModel.ShowLockedCommand);
        }

        /// <summary>
        /// This helper is shared by the normal and premium build buttons. Both show ButtonTitle,
        /// and both have their visibility bound to CanBuild.
        /// </summary>
        private void BindButton(View button)
        {
            Bind(button, "Title", "ButtonTitle", null, false);
            Bind(button, "Visibility", "CanBuild", x => x.ToVisibility(), false);
        }

        #endregion
    }
}
