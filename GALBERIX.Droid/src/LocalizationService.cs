/*
 * Translates a term by looking it up as a string resource in the app's package, returning the term
 * itself when no such resource exists.
 */
using Android.Content;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    public class LocalizationService : ILocalizationService
    {
        private readonly Context _context;
        private const string StringResource = "string";

        public LocalizationService(Context context)
        {
            _context = context;
        }

        public string DefaultLocale => "en";

        public string Translate(string term, string locale)
        {
            // GetIdentifier returns 0 when no string resource has that name, so an unknown key
            // comes back unchanged.
            int resId = _context.Resources.GetIdentifier(term, StringResource, _context.PackageName);
            return resId == 0 ? term : _context.Resources.GetString(resId);
        }
    }
}
