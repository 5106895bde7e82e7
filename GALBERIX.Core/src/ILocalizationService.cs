/*
 * Declares term translation for a locale and the default locale.
 */
namespace GALBERIX.Core
{
	public interface ILocalizationService
    {
        string Translate(string term, string locale);

        string DefaultLocale { get; }
    }
}
