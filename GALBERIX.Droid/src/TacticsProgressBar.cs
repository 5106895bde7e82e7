/*
 * A progress bar on a 0 to 100 scale that starts half full and draws with a yellow and a
 * transparent drawable.
 */
using Android.Content;
using Android.Util;

namespace GALBERIX.Droid
{
    public class TacticsProgressBar : GTProgressBar
    {
        #region Constructor(s)
        public TacticsProgressBar(Context context) : base(context) { Initialize(); }
        public TacticsProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { Initialize(); }
        public TacticsProgressBar(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { Initialize(); }
        #endregion

        #region Initialize
        private void Initialize()
        {
            // MinValue is set as a decimal literal, and the int MaxValue converts to the same type
            // implicitly.
            MinValue = 0m;
            MaxValue = 100;

            // default values for progress
            Progress = 50;

            SetProgressImageResources(Resource.Drawable.tacticsprogressbar_yellow, Resource.Drawable.tacticsprogressbar_transparent);
        }
        #endregion
    }
}
