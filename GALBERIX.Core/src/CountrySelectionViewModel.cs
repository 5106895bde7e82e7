/*
 * Fetches the country list once from the common service, sorts it by name and wraps each entry in
 * a row that carries the shared select command, with the original country as the command
 * parameter. After loading, a default SelectedCountry is picked from the last two letters of the
 * device locale, falling back to the "de" entry and then to the first entry. Choosing a row stores
 * that country and opens the quick start screen, whose view model reads SelectedCountry from the
 * CountrySelectionViewModel it resolves through ComponentFactory.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GALBERIX.Core;

namespace GALBERIX.Core
{
    public class CountrySelectionViewModel : BaseViewModel
    {
        private List<CountryItem> _countries;
        private readonly ICommonService _commonService;
        private readonly INavigationService _navigationService;
        private ICommand _selectCommand;

        public List<CountryItem> Countries
        {
            get => _countries;
            set => Set(ref _countries, value);
        }

        public CountryData SelectedCountry { get; private set; }

        public CountrySelectionViewModel(ICommonService commonService, INavigationService navigationService)
        {
            _commonService = commonService;
            _navigationService = navigationService;
        }

        /// <summary>
        /// Created on first access and then reused, so every row holds the same command instance.
        /// </summary>
        public ICommand SelectCommand => _selectCommand ?? (_selectCommand = new Command<CountryData>(SelectCountry));

        private void SelectCountry(CountryData country)
        {
            SelectedCountry = country;
            _navigationService.NavigateTo(ScreenIdentifier.QuickStart);
        }

        public override async Task Init()
        {
            Title = GALBERIX.Core.StringExtension.Translate("SelectCountry");

            // Once the list is loaded it is not fetched again, and the default selection is not
            // recomputed; since Update calls Init, a repeat visit only resets the title.
            if (Countries != null) return;

            var response = await _commonService.GetCountries();

            if (response.Status == ResponseStatus.OK)
            {
                // A null or empty result leaves Countries null, so the next Init or Update tries
                // the fetch again.
                if (response.Countries == null || response.Countries.Count() == 0)
                {
                    return;
                }

                Countries = response.Countries.OrderBy(x => x.Name).Select(x => new CountryItem()
                {
                    Id = x.Id,
                    Name = x.Name,
                    Short = x.Short,
                    Command = SelectCommand,
                    CommandParameter = x
                }).ToList();

                var deviceLanguage = ComponentFactory.Resolve<IDeviceService>().GetLocale();

                if (!string.IsNullOrEmpty(deviceLanguage) && deviceLanguage.Length >= 2)
                {
                    // Keeps the last two characters in lower case, so "de-CH" becomes "ch",
                    // "en_US" becomes "us" and a plain "fr" stays "fr"; the result is compared
                    // with each country's Short code.
                    deviceLanguage = deviceLanguage.Substring(deviceLanguage.Length - 2).ToLower();
                }
                else
                {
                    // A null, empty or one-character locale falls back to "de".
                    deviceLanguage = "de";
                }

                var tempCountryByLanguageCode = Countries.FirstOrDefault(x => x.Short.ToLower() == deviceLanguage);

                if (tempCountryByLanguageCode == null)
                {
                    // First() cannot throw here because an empty response returned earlier.
                    tempCountryByLanguageCode = Countries.FirstOrDefault(x => x.Short.ToLower() == "de") ?? Countries.First();
                }

                SelectedCountry = tempCountryByLanguageCode;
            }
        }

        public override Task Update()
        {
            return Init();
        }
    }

    /// <summary>
    /// List row for a country that adds the command binding; CommandParameter holds the CountryData
    /// taken from the service response, not the row itself.
    /// </summary>
    public class CountryItem : CountryData
    {
        public ICommand Command { get; set; }
        public object CommandParameter { get; set; }
    }
}
