/*
 * A countdown row that shows a player name next to the remaining time. The base timer uses the
 * layout and time view ids supplied here. Update fills the player label and gives the timer the
 * end date from a TextTimerCell, ignoring any other cell type.
 */
using Android.Content;
using Android.Util;
using Android.Widget;
using GALBERIX.Core;
using System;

namespace GALBERIX.Droid
{
    public class TextTimer : BaseTimer
    {
        #region Instance Variables
        /// <summary>
        /// Translated once for each instance when the field initializer runs, with a trailing space
        /// to separate the caption from the time.
        /// </summary>
        private string _timeLeftCaption = "TimeLeftValue".Translate() + " ";

        private TextView _player;
        protected override string TimeLeftCaption => _timeLeftCaption;
        protected override int CellLayoutId => Resource.Layout.cell_list_textTimer;
        protected override int TimeViewId => Resource.Id.itemTime;
        #endregion

        #region Constructor(s)
        public TextTimer(Context context) : base(context) { Initialize(); }
        public TextTimer(Context context, IAttributeSet attrs) : base(context, attrs) { Initialize(); }
        public TextTimer(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Initialize(); }
        public TextTimer(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { Initialize(); }
        /// <summary>
        /// Also calls Initialize for instances created through a JNI handle, so _player is looked
        /// up however the view comes into being.
        /// </summary>
        protected TextTimer(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { Initialize(); }
        #endregion

        #region Initialize
        private void Initialize()
        {
            // Returns null unless the view tree already holds itemPlayer at this point.
            _player = FindViewById<TextView>(Resource.Id.itemPlayer);
        }
        #endregion

        #region Update
        public override void Update(TableCell tableCell)
        {
            if (!(tableCell is TextTimerCell cell))
            {
                return;
            }

            _player.Text = cell.PlayerName;
            EndDate = cell.EndDate;
        }
        #endregion
    }
}
