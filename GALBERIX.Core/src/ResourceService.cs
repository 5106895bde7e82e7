/*
 * Keeps the team's money, premium stars and medipacks in memory and refreshes them from
 * INewTeamService before each spend check. A spending method refreshes the balance and shows a
 * shortfall popup when it is too small. It can then ask a yes/no question, and after that deducts
 * only the local copy and notifies the registered IResourceUpdatedDelegate. Nothing in this class
 * sends a spend to the backend.
 */
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public class ResourceService : IResourceService
    {
        private readonly INewTeamService _teamService;
        private readonly IPopupService _popupService;
        /// <summary>
        /// Single listener: SetUpdatedDelegate replaces it and may leave it null, which the
        /// null-conditional calls allow.
        /// </summary>
        private IResourceUpdatedDelegate _resourceUpdatedDelegate;

        public static IResourceService Current => ComponentFactory.Resolve<IResourceService>();

        public long Money { get; private set; }
        public long GTStars { get; private set; }
        public long Medipacks { get; private set; }
        /// <summary>
        /// While this is true, UpdateAsync returns at once and the balances keep their last values.
        /// </summary>
        public bool IsSuspended { get; set; }

        public ResourceService(INewTeamService teamService, IPopupService popupService)
        {
            _teamService = teamService;
            _popupService = popupService;
        }

        public void Update()
        {
            TaskExtension.FireAndForgetSafeAsync(UpdateAsync());
        }

        public async Task UpdateAsync()
        {
            if (IsSuspended)
                return;

            // The balances are zeroed and read once: all three may truly be zero. A
            // null response returns with them still zero and without a delegate call.
            Money = 0;
            GTStars = 0;
            Medipacks = 0;
            var currentTeamResources = await _teamService.GetMyResources();
            if (currentTeamResources == null)
                return;

            Money = (long)currentTeamResources.Money;
            GTStars = (long)currentTeamResources.GTStars;
            Medipacks = (long)currentTeamResources.Medipacks;

            _resourceUpdatedDelegate?.Updated();
        }

        /// <summary>
        /// Money or stars, asking the question first when there is one.
        /// </summary>
        public async Task<bool> Spent(int value, bool isPremium, string title = null, string question = null, Character character = Character.Coach)
        {
            return isPremium
                ? await SpentGTStars(value, title, question, character)
                : await SpentMoney(value, title, question, character);
        }

        /// <summary>
        /// Example: with Money at 500 after the refresh, a value of 300 leaves 200 and notifies the
        /// delegate, while 600 shows the no-money popup and returns false.
        /// </summary>
        public async Task<bool> SpentMoney(int value)
        {
            await UpdateAsync();

            if (Money < value)
            {
                _popupService.DisplayNoMoney();
                return false;
            }

            Money -= value;
            _resourceUpdatedDelegate?.Updated();
            return true;
        }

        public async Task<bool> SpentMoney(int value, string title = null, string question = null, Character character = Character.Coach)
        {
            await UpdateAsync();

            if (Money < value)
            {
                _popupService.DisplayNoMoney();
                return false;
            }

            // An empty question skips the prompt; a "no" answer returns false and nothing is
            // deducted.
            if (string.IsNullOrEmpty(question) || await _popupService.ShowYesNoMessageAsync(title, question, character))
            {
                Money -= value;
                _resourceUpdatedDelegate?.Updated();
                return true;
            }

            return false;
        }

        public async Task<bool> SpentGTStars(int value, string title = null, string question = null, Character character = Character.Coach)
        {
            // CheckGTStars refreshes first, so the stars are reloaded before the comparison.
            if (!await CheckGTStars(value))
                return false;

            if (string.IsNullOrEmpty(question) || await _popupService.ShowYesNoMessageAsync(title, question, character))
            {
                AddGTStars(-value);
                return true;
            }

            return false;
        }

        public async Task<bool> CheckGTStars(int value)
        {
            await UpdateAsync();

            if (GTStars < value)
            {
                _popupService.DisplayNoGTStars();
                return false;
            }

            return true;
        }

        /// <summary>
        /// A negative value deducts; no lower bound is enforced here, so the balance check happens
        /// beforehand, as in SpentGTStars.
        /// </summary>
        public void AddGTStars(int value)
        {
            GTStars += value;
            _resourceUpdatedDelegate?.Updated();
        }

        public async Task<bool> SpentMedipacks(int value, string title = null, string question = null, Character character = Character.Coach)
        {
            await UpdateAsync();

            if (Medipacks < value)
            {
                _popupService.DisplayNoMedipacks();
                return false;
            }

            if (string.IsNullOrEmpty(question) || await _popupService.ShowYesNoMessageAsync(title, question, character))
            {
                AddMedipacks(-value);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Like AddGTStars, this takes a negative value for spending and does no bounds check.
        /// </summary>
        public void AddMedipacks(int value)
        {
            Medipacks += value;
            _resourceUpdatedDelegate?.Updated();
        }

        public void SetUpdatedDelegate(IResourceUpdatedDelegate resourceUpdatedDelegate)
        {
            _resourceUpdatedDelegate = resourceUpdatedDelegate;
        }
    }
}
