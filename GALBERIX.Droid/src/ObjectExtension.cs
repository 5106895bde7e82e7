/*
 * Turns loosely typed binding values into view visibility, resource ids and drawable names. The
 * visibility helpers cast or test the object as a bool, text or IList and then chain through
 * ToVisibility. The flag helpers build a drawable name from a country value and resolve it with
 * GetImageId. Character values map to fixed drawable names.
 */
using Android.Views;
using GALBERIX.Core;
using System;
using System.Collections;

namespace GALBERIX.Droid
{
    public static class ObjectExtension
    {

        /// <summary>
        /// The object must be a boxed bool, or the cast throws. Hidden views are Gone by default,
        /// or Invisible (keeping their layout space) when goneIfHidden is false.
        /// </summary>
        public static ViewStates ToVisibility(this object isVisible, bool goneIfHidden=true) =>
            ((bool)isVisible) ? ViewStates.Visible : goneIfHidden ? ViewStates.Gone : ViewStates.Invisible;

        public static ViewStates ToInverseVisibility(this object isHidden, bool goneIfHidden = true) =>
            (!(bool)isHidden).ToVisibility(goneIfHidden);

        /// <summary>
        /// The object is formatted to text first, so null becomes an empty string and the view is
        /// Gone, while non-empty text is Visible.
        /// </summary>
        public static ViewStates HideIfNullOrEmpty(this object text) => ($"{text}").IsNullOrEmpty().ToInverseVisibility();
        /// <summary>
        /// A null value or an empty IList shows the view; any other object, including non-list
        /// ones, hides it.
        /// </summary>
        public static ViewStates ShowIfListIsNullOrEmpty(this object obj) => ((obj == null || (obj is IList list && list.Count == 0)).ToVisibility());
        /// <summary>
        /// Only a non-empty IList is Visible; null and non-list objects are Gone.
        /// </summary>
        public static ViewStates HideIfListIsNullOrEmpty(this object obj) => (obj is IList list && list.Count > 0).ToVisibility();

        public static ViewStates ShowIfNullOrEmpty(this object text) => ($"{text}").IsNullOrEmpty().ToVisibility();
        public static int SelectResourceId(this object value, int id1, int id2) =>
                (bool)value ? id1 : id2;

        public static int GetFlagId(this object country, Android.Content.Context context)
        {
            return country != null && string.IsNullOrEmpty(country.ToString()) ? 0 : country.GetFlag().GetImageId(context);
        }
        /// <summary>
        /// Country data is resolved through its Short value; any other object is used by its text,
        /// e.g. "fr" gives "flag_fr", and null falls back to "de", giving "flag_de".
        /// </summary>
        public static string GetFlag(this object country)
        {
          
            if(country is CountryData countryData) return countryData.GetFlag();
            else {
                if (country == null) country = "de";
                return $"flag_{country}";
            }
        }

        public static string GetFlag(this CountryData country)
        {
            // Null data returns null; otherwise Short goes through the object overload, so a null
            // Short also yields "flag_de".
            if (country == null) return null;
            return country.Short.GetFlag();
        }

        /// <summary>
        /// Returns an empty string for non-Character values and for Character members without a
        /// case below.
        /// </summary>
        public static string GetCharacterImageName(this object x)
        {
            if (x is Character characterEnum)
            {
                switch (characterEnum)
                {
                    case Character.AnnaPoint:
                        return "characters_anna_point";

                    case Character.AnnaCheer:
                        return "characters_anna_cheer";

                    case Character.Anna:
                        return "characters_anna_neutral";

                    case Character.CoachPoint:
                        return "characters_coach_point";

                    case Character.CoachCheer:
                        return "characters_coach_cheer";

                    case Character.Coach:
                        return "characters_coach_neutral";

                    case Character.ScoutPoint:
                        return "characters_scout_point";

                    case Character.ScoutCheer:
                        return "characters_scout_cheer";

                    case Character.Scout:
                        return "characters_scout_neutral";

                }
            }
            return String.Empty;
        }

    }

}
