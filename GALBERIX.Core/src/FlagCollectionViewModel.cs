/*
 * Loads the flag collection through IFriendsService each time the screen updates and exposes the
 * result as Flags for binding.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    /// <summary>
    /// The flag collection (Friends_Flags): every country's flag, collected or not.
    /// </summary>
    public class FlagCollectionViewModel : BaseViewModel
    {
        private readonly IFriendsService _friendsService;

        private List<CountryCollectionData> _flags;
        public List<CountryCollectionData> Flags
        {
            get => _flags;
            set => Set(ref _flags, value);
        }

        public FlagCollectionViewModel(IFriendsService friendsService)
        {
            _friendsService = friendsService;
        }

        public override async Task Update()
        {
            // The title is set before loading, so it is already shown while IsBusy is true.
            Title = "FlagCollection".Translate();

            IsBusy = true;
            var response = await _friendsService.GetFlagCollection();
            // When the status is not OK, the previous Flags stay shown and only the busy state is
            // cleared.
            if (response.Status == ResponseStatus.OK)
            {
                Flags = response.Flags;
            }
            IsBusy = false;
        }
    }
}
