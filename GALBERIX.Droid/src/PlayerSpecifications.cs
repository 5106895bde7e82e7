/*
 * A player's facts, one line each: name, position, age, talent, strength and origin, then the
 * contract (salary and end date), which HideContract hides.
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
    public class PlayerSpecifications : LinearLayout
    {
        TextView _name;
        TextView _position;
        TextView _age;
        TextView _talent;
        TextView _strength;
        TextView _origin;
        TextView _salary;
        TextView _contractEnd;
        SquadPlayerData _playerData;
        /// <summary>
        /// Only HideContract sets this, and only ever to true, so later players stay without
        /// contract lines once it is called.
        /// </summary>
        bool _isContractHidden;

        #region Constructors
        public PlayerSpecifications(Context context) : base(context)
        {
            Initialize();
        }

        public PlayerSpecifications(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public PlayerSpecifications(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        protected PlayerSpecifications(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Initialize();
        }
        #endregion

        /// <summary>
        /// Lines appear top to bottom in the order of the AddLine calls, so the field order here is
        /// the on-screen order.
        /// </summary>
        void Initialize()
        {
            Orientation = Orientation.Vertical;
            _name = AddLine();
            _position = AddLine();
            _age = AddLine();
            _talent = AddLine();
            _strength = AddLine();
            _origin = AddLine();
            _salary = AddLine();
            _contractEnd = AddLine();
            // Fills every line with its label and an empty value, so the labels show before any
            // player arrives.
            PlayerData = null;
        }

        /// <summary>
        /// Appends a new line at the bottom of the vertical layout and returns it for filling.
        /// </summary>
        TextView AddLine()
        {
            var textView = new TextView(Context);
            AddView(textView);
            return textView;
        }

        public SquadPlayerData PlayerData
        {
            get => _playerData;
            set
            {
                _playerData = value;
                _name.Text = value?.Name ?? string.Empty;
                // With no player, ?. yields null, which interpolates as empty text, leaving e.g.
                // "Position: " with nothing after it.
                _position.Text = $"{"Position".Translate()}: {value?.GetPositionName()}";
                _age.Text = $"{"Age".Translate()}: {value?.Age}";
                _talent.Text = $"{"Talent".Translate()}: {value?.Talent}";
                // N1 formats with one decimal place in the current culture.
                _strength.Text = $"{"Strength".Translate()}: {value?.Strength:N1}";
                _origin.Text = $"{"Origin".Translate()}: {value?.Origin}";
                // N0 rounds to whole units with group separators; under an English culture 1234567
                // shows as "1,234,567 €".
                _salary.Text = $"{"Salary".Translate()}: {value?.Salary:N0} €";
                // The end date shows only when HasContract is true; otherwise the label stands
                // alone.
                _contractEnd.Text = $"{"ContractEnd".Translate()}: {(value != null && value.HasContract ? value.EndDateValue.ToGTDateTimeString() : string.Empty)}";
                // Reapplied after each player so that a hidden contract stays hidden.
                UpdateContractVisibility();
            }
        }

        /// <summary>
        /// Hides the contract lines (for players of other clubs).
        /// </summary>
        public void HideContract()
        {
            _isContractHidden = true;
            UpdateContractVisibility();
        }

        void UpdateContractVisibility()
        {
            _salary.Visibility = (!_isContractHidden).ToVisibility();
            _contractEnd.Visibility = (!_isContractHidden).ToVisibility();
        }
    }
}
