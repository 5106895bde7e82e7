/*
 * A player as a figure: face with country flag, the shirt (Trikot) with number and shirt name, and
 * a heal button for an injured player when ShowHealButton is set.
 */
using System;
using System.Windows.Input;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    /// <summary>
    /// Draws the fields below in the order Initialize adds them: face, shirt image, number, shirt
    /// name, then the heal button.
    /// </summary>
    public class PlayerModelView : LinearLayout
    {
        PlayerRoundAvatar _avatar;
        GTImageView _trikot;
        TextView _shirtNumber;
        TextView _shirtName;
        Button _healButton;
        /// <summary>
        /// Kept so UpdateHealButton can still read Injured when ShowHealButton changes after the
        /// data was set.
        /// </summary>
        SquadPlayerData _playerData;
        bool _showHealButton;

        #region Constructors
        public PlayerModelView(Context context) : base(context)
        {
            Initialize();
        }

        public PlayerModelView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public PlayerModelView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        protected PlayerModelView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Initialize();
        }
        #endregion

        /// <summary>
        /// Builds the child views that every constructor relies on; the properties below assume
        /// these fields are already set.
        /// </summary>
        void Initialize()
        {
            Orientation = Orientation.Vertical;
            _avatar = new PlayerRoundAvatar(Context);
            _trikot = new GTImageView(Context);
            _shirtNumber = new TextView(Context) { Gravity = GravityFlags.Center };
            _shirtName = new TextView(Context) { Gravity = GravityFlags.Center };
            // The caption is translated once here, and the button starts Gone so it takes no space
            // until UpdateHealButton shows it.
            _healButton = new Button(Context) { Text = "Heal".Translate(), Visibility = ViewStates.Gone };
            _healButton.Click += OnHealButtonClick;
            AddView(_avatar);
            AddView(_trikot);
            AddView(_shirtNumber);
            AddView(_shirtName);
            AddView(_healButton);
        }

        public SquadPlayerData PlayerData
        {
            get => _playerData;
            set
            {
                _playerData = value;
                // A null player passes null through ?. and so clears the face and flag.
                _avatar.HeadName = value?.Head;
                _avatar.CountryCode = value?.Country;
                // The number shows only when it is positive: Shirt 7 gives "7", while Shirt 0 or
                // no player gives empty text.
                _shirtNumber.Text = value != null && value.Shirt > 0 ? value.Shirt.ToString() : string.Empty;
                _shirtName.Text = value?.ShirtName ?? string.Empty;
                // Visibility also depends on the injury, so it is recomputed for each new player.
                UpdateHealButton();
            }
        }

        /// <summary>
        /// Name of the shirt the player wears.
        /// </summary>
        public string Trikot
        {
            // PlayerData does not set the shirt image, so callers set this separately.
            get => _trikot.Trikot;
            set => _trikot.Trikot = value;
        }

        public bool ShowHealButton
        {
            get => _showHealButton;
            set
            {
                _showHealButton = value;
                UpdateHealButton();
            }
        }

        public ICommand HealButtonCommand { get; set; }

        void UpdateHealButton()
        {
            // The button shows only when all three hold, e.g. ShowHealButton true with Injured 3;
            // with Injured 0 or no player it is hidden the way ToVisibility(false) maps it.
            _healButton.Visibility = (_showHealButton && _playerData != null && _playerData.Injured > 0).ToVisibility();
        }

        void OnHealButtonClick(object sender, EventArgs e)
        {
            // The command gets a null parameter; with no command set, or when CanExecute is false,
            // a click does nothing.
            if (HealButtonCommand != null && HealButtonCommand.CanExecute(null))
            {
                HealButtonCommand.Execute(null);
            }
        }
    }
}
