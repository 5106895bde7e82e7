/*
 * Shows the training camps and runs booking and cancelling through the training service.
 * UpdateData replaces the camp list, finds the booked camp and restarts the inherited countdown
 * toward that camp's end date. Book first has ResourceService confirm and spend the euro or star
 * price, then sends the booking; booking and cancelling both refresh from the server's response
 * when it is OK.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace GALBERIX.Core
{
    /// <summary>
    /// The training camp tab of the Training screen: the camps on offer, booked with € or ★, and the
    /// booked one's time left; a booked camp can be cancelled.
    /// </summary>
    public class TrainingCampViewModel : TrainingTimerViewModel
    {
        private TrainingCampItem[] _campItems;
        /// <summary>
        /// -1 before any data, matching Array.FindIndex's not-found result.
        /// </summary>
        private int _bookedCampIndex = -1;

        public TrainingCampItem[] CampItems { get => _campItems; set => Set(ref _campItems, value); }

        /// <summary>
        /// The index of the booked camp in CampItems, -1 when none is booked.
        /// </summary>
        public int BookedCampIndex { get => _bookedCampIndex; set => Set(ref _bookedCampIndex, value); }

        public ICommand BookCommand { get; }

        public ICommand CancelCommand { get; }

        public TrainingCampViewModel()
        {
            BookCommand = new AsyncCommand<TrainingCampBookParameter>(Book);
            CancelCommand = new AsyncCommand(Cancel);
        }

        public void UpdateData(TrainingCampData data)
        {
            CampItems = data.CampItems;
            // FindIndex returns the first camp marked booked, or -1; if several are marked, only
            // the first counts.
            BookedCampIndex = Array.FindIndex(CampItems, x => x.IsBooked);
            // The timer always stops, so with nothing booked no old countdown keeps running; it
            // restarts only for a booked camp's end date.
            StopTimer();
            if (BookedCampIndex >= 0)
                SetEndDate(CampItems[BookedCampIndex].EndDate.ParseToDate());
        }

        private async Task Book(TrainingCampBookParameter parameter)
        {
            // CampIndex indexes CampItems directly, so it must refer to the list currently shown.
            var camp = CampItems[parameter.CampIndex];
            // Premium bookings cost the star price, others the euro price; the question text gets
            // the camp name as {0} and the price as {1}.
            int price = parameter.IsPremium ? camp.PriceStars : camp.PriceEuro;
            // When Spent returns false, the booking stops before any request is sent.
            if (!await ResourceService.Spent(price, parameter.IsPremium, "BookCamp".Translate(), string.Format("BookCampQuestion".Translate(), camp.Name, price)))
                return;
            IsBusy = true;
            var response = await _trainingService.BookCamp(new TrainingCampBookInfo { Identifier = camp.Identifier, PremiumBooking = parameter.IsPremium });
            // On OK the response replaces the list and timer; otherwise resources are refreshed
            // and the camp list stays as it was.
            if (response.Status == ResponseStatus.OK)
                UpdateData(response);
            else
                ResourceService.Update();
            IsBusy = false;
        }

        private async Task Cancel()
        {
            IsBusy = true;
            var response = await _trainingService.CancelCamp();
            // A failed cancel leaves the list and timer untouched.
            if (response.Status == ResponseStatus.OK)
                UpdateData(response);
            IsBusy = false;
        }
    }
}
