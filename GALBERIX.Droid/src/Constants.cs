/*
 * Two display strings shared by Android code: currency sign and separator.
 */
namespace GALBERIX.Droid
{
    public static class Constants
    {
        public const string CURRENCY_SIGN = "€";
        public const string CLUB_SPLITTER = " | ";
    }
}
