/*
 * Resolves image names to drawable resource ids in the app package, adding prefixes, suffixes and
 * default names for logo, trikot and accomplishment images.
 */
using System;
using Android.Content;

namespace GALBERIX.Droid
{
    public static class StringExtension
    {
        #region Constants
        const string Drawable = "drawable";
        #endregion

        /// <summary>
        /// An empty logo falls back to the default name, and "_normal" is appended in both cases.
        /// </summary>
        public static int GetTeamLogoId(this string logo, Context context) => ((string.IsNullOrEmpty(logo) ? "wappen01" : logo) + "_normal").GetImageId(context);
        public static int GetTrikotId(this string trikot, Context context) => (string.IsNullOrEmpty(trikot) ? "trikot0" : trikot).GetImageId(context);
        public static int GetAccomplishmentId(this string image, Context context)
        {
            // A name such as "goal.png" becomes "accomplishments_goal"; image must not be null.
            image = image.Replace(".png", string.Empty);
            return ("accomplishments_" + image).GetImageId(context);
        }

        /// <summary>
        /// Names are lowercased to match drawable resource names. An empty name returns 0, as does
        /// any name with no matching drawable.
        /// </summary>
        public static int GetImageId(this string imageName, Context context) => string.IsNullOrEmpty(imageName) ? 0 :
            context.Resources.GetIdentifier(imageName.ToLower(), StringExtension.Drawable, context.PackageName);
    }
}
