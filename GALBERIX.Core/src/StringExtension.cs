/*
 * String helpers used across Core: translation through ILocalizationService, the backend's date
 * strings, and the compressed form in which the old backend and the local cache keep large texts.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Essentials;

namespace GALBERIX.Core
{
    public static class StringExtension
    {
        private static readonly Regex JsonDate = new Regex(@"^/Date\((-?\d+)([+-]\d{4})?\)/$");

        /// <summary>
        /// The text for a term in the language of the current UI culture (the platform's default
        /// language when the culture names none).
        /// </summary>
        public static string Translate(this string term)
        {
            if (string.IsNullOrEmpty(term))
                return term;

            var localization = ComponentFactory.Resolve<ILocalizationService>();
            var culture = CultureInfo.CurrentUICulture;
            string locale = culture.Equals(CultureInfo.InvariantCulture) ? localization.DefaultLocale : culture.TwoLetterISOLanguageName;
            return localization.Translate(term, locale);
        }

        public static string Translate(this string term, string locale)
        {
            if (string.IsNullOrEmpty(term))
                return term;

            return ComponentFactory.Resolve<ILocalizationService>().Translate(term, locale);
        }

        /// <summary>
        /// Reads a date as the backend sends it: ISO 8601 (UTC unless the text says otherwise) or the
        /// WCF form "/Date(milliseconds)/". The result is in UTC; an empty or unreadable text gives
        /// DateTime.MinValue.
        /// </summary>
        public static DateTime ParseToDate(this string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return DateTime.MinValue;

            var match = JsonDate.Match(text.Trim());
            if (match.Success)
            {
                long milliseconds = long.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
                return DateTime.UnixEpoch.AddMilliseconds(milliseconds);
            }

            if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var date))
                return date;

            return DateTime.MinValue;
        }

        /// <summary>
        /// GZip of the UTF-8 text, as Base64; Decompress turns it back.
        /// </summary>
        public static string Compress(this string text)
        {
            if (text == null)
                return null;

            using (var output = new MemoryStream())
            {
                using (var gzip = new GZipStream(output, CompressionLevel.Optimal))
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(text);
                    gzip.Write(bytes, 0, bytes.Length);
                }
                return Convert.ToBase64String(output.ToArray());
            }
        }

        public static string Decompress(this string compressed)
        {
            if (string.IsNullOrEmpty(compressed))
                return compressed;

            using (var input = new MemoryStream(Convert.FromBase64String(compressed)))
            using (var gzip = new GZipStream(input, CompressionMode.Decompress))
            using (var reader = new StreamReader(gzip, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// True when the work named by the key was already done today; otherwise notes today for the
        /// key and gives false, so the caller does it once a day.
        /// </summary>
        public static bool IsNullOrEmpty(this string text) => string.IsNullOrEmpty(text);

        public static bool WasUpdatedToday(this string key)
        {
            var today = DateTime.Today;
            if (Preferences.Get(key, DateTime.MinValue).Date == today)
                return true;

            Preferences.Set(key, today);
            return false;
        }
    }
}
