/*
 * Result panel at the end of a ladder match: the result text (green for a victory, red otherwise),
 * both teams' strength and their ball possession in percent.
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
    /// <summary>
    /// Three centred text lines stacked vertically: result, strength and possession. The last two
    /// are rebuilt from the four int fields.
    /// </summary>
    public class LadderMatchResult : LinearLayout
    {
        TextView _result;
        TextView _strength;
        TextView _possession;
        int _homeStrength;
        int _awayStrength;
        int _homePossession;
        int _awayPossession;
        bool _isVictory;

        #region Constructors
        public LadderMatchResult(Context context) : base(context)
        {
            Initialize();
        }

        public LadderMatchResult(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        protected LadderMatchResult(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            // The JNI constructor also builds fresh children through Initialize.
            Initialize();
        }
        #endregion

        void Initialize()
        {
            Orientation = Orientation.Vertical;
            _result = new TextView(Context) { Gravity = GravityFlags.Center };
            _strength = new TextView(Context) { Gravity = GravityFlags.Center };
            _possession = new TextView(Context) { Gravity = GravityFlags.Center };
            AddView(_result);
            AddView(_strength);
            AddView(_possession);
            // Runs once here so the strength and possession lines show from the start with all
            // values 0, as "0 Strength 0" and "0% Possession 0%" with the words translated.
            UpdateValues();
        }

        public string Result
        {
            // Result has no field of its own; the text lives only in the TextView.
            get => _result.Text;
            set => _result.Text = value;
        }

        public bool IsVictory
        {
            get => _isVictory;
            set
            {
                _isVictory = value;
                // The colour is set only here, so until IsVictory is assigned the result keeps the
                // TextView's default colour, even though the field starts false.
                _result.SetTextColor((value ? Resource.Color.green : Resource.Color.red).ToColor(Context));
            }
        }

        public int HomeStrength
        {
            get => _homeStrength;
            set
            {
                _homeStrength = value;
                UpdateValues();
            }
        }

        public int AwayStrength
        {
            get => _awayStrength;
            set
            {
                _awayStrength = value;
                UpdateValues();
            }
        }

        public int HomePossession
        {
            get => _homePossession;
            set
            {
                _homePossession = value;
                UpdateValues();
            }
        }

        public int AwayPossession
        {
            get => _awayPossession;
            set
            {
                _awayPossession = value;
                UpdateValues();
            }
        }

        /// <summary>
        /// Each of the four setters calls this, rebuilding both lines: home 62 and away 58 give "62
        /// Strength 58", and possessions 55 and 45 give "55% Possession 45%". Values are shown as
        /// set.
        /// </summary>
        void UpdateValues()
        {
            _strength.Text = $"{_homeStrength} {"Strength".Translate()} {_awayStrength}";
            _possession.Text = $"{_homePossession}% {"Possession".Translate()} {_awayPossession}%";
        }
    }
}
