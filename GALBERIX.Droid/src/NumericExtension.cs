/*
 * Converts between density-independent units and pixels using the context's display metrics, and
 * resolves color and dimension resource ids to values.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using AndroidX.Core.Content;

namespace GALBERIX.Droid
{
    public static class NumericExtension
    {
        /// <summary>
        /// The int overload widens to float first, and the result is truncated, e.g. 10dp at
        /// density 2.625 is 26.25 and becomes 26.
        /// </summary>
        public static int FromDPToPx(this int dp, Context context) => ((float)dp).FromDPToPx(context);
        public static int FromDPToPx(this float dp, Context context) =>
            (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, dp, context.Resources.DisplayMetrics);

        public static Color ToColor(this int colorResourceId, Context context)
        {
            return new Color(ContextCompat.GetColor(context, colorResourceId));
        }

        public static int ToSizeDP(this int dimensionResourceId, Context context) => (int)context.Resources.GetDimension(dimensionResourceId);
        /// <summary>
        /// ToSizeDP yields the dimension in pixels; this divides by density and rounds half up,
        /// e.g. 48px at density 3 gives 16 + 0.5, truncated to 16.
        /// </summary>
        public static int ToSize(this int dimensionResourceId, Context context) =>
            (int)((dimensionResourceId.ToSizeDP(context) / context.Resources.DisplayMetrics.Density) + 0.5);

        /// <summary>
        /// Unlike ToSize, this truncates without rounding, e.g. 50px at density 3 gives 16.
        /// </summary>
        public static int FromPXtoDp(this int px, Context context)
        {
            return (int)(px / context.Resources.DisplayMetrics.Density);
        }
    }
}
