/*
 * Lets the user pick a tactic and save it as the training choice through the training service.
 * UpdateData takes the service data, fills each counter tactic's name by looking up its TacticId,
 * and publishes the tactic list, combo items, bonus list and current selection. Changing
 * SelectedTactic, whether through the popup or UpdateData, refreshes the shown counter tactics and
 * enables saving only when the selection differs from the saved one. Save sends the selection and
 * feeds the returned data back into UpdateData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace GALBERIX.Core
{
    public class TacticTrainingViewModel : BaseViewModel
    {
        private readonly IPopupService _popupService;
        private TacticData _selectedTactic;
        private bool _isSaveEnabled = true;
        private bool _isSavingInProgress;
        private TacticData[] _tacticsList;
        private TacticBonus[] _tacticBonusList;
        private CounterTactic[] _selectedBonusList;

        private List<ComboBoxItem> _tacticsItems;
        private ITrainingService _trainingService;
        /// <summary>
        /// Last data passed to UpdateData; its SelectedTacticId is the saved choice that the
        /// selection handler compares against.
        /// </summary>
        private TacticTrainingData _data;


        public TacticData SelectedTactic
        {
            get => _selectedTactic;
            set => Set(ref _selectedTactic, value);
        }

        public bool IsSavingInProgress
        {
            get => _isSavingInProgress;
            set => Set(ref _isSavingInProgress, value);
        }

        public bool IsSaveEnabled
        {
            get => _isSaveEnabled;
            set => Set(ref _isSaveEnabled, value);
        }

        public TacticData[] TacticsList
        {
            get => _tacticsList;
            set => Set(ref _tacticsList, value);
        }

        public TacticBonus[] TacticBonusList
        {
            get => _tacticBonusList;
            set => Set(ref _tacticBonusList, value);
        }

        public CounterTactic[] SelectedBonusList
        {
            get => _selectedBonusList;
            set => Set(ref _selectedBonusList, value);
        }

        public List<ComboBoxItem> TacticsItems
        {
            get => _tacticsItems;
            set => Set(ref _tacticsItems, value);
        }

        public ICommand SaveCommand { get; }
        public ICommand OpenTacticsPopupCommand { get; }

        public TacticTrainingViewModel(ITrainingService trainingService, IPopupService popupService)
        {
            _popupService = popupService;
            _trainingService = trainingService;
            SaveCommand = new AsyncCommand(Save);
            OpenTacticsPopupCommand = new AsyncCommand(OpenTacticsPopup);
        }

        public override Task Init()
        {
            return Update();
        }

        public void UpdateData(TacticTrainingData data)
        {
            _data = data;
            // Lookup by tactic ID used to fill counter tactic names; duplicate tactic IDs make
            // ToDictionary throw.
            var tacticsTable = _data.TacticBonusList.ToDictionary(x => x.Tactic.ID);
            foreach (var counter in _data.TacticBonusList)
            {
                foreach (var counterTacticBonus in counter.CounterTactics)
                {
                    // A counter tactic whose TacticId is not in the list keeps its existing
                    // TacticName.
                    if (tacticsTable.TryGetValue(counterTacticBonus.TacticId, out var tacticBonus))
                    {
                        counterTacticBonus.TacticName = tacticBonus.Tactic.Name;
                    }
                }
            }
            TacticsList = _data.TacticBonusList.Select(x => x.Tactic).ToArray();
            TacticsItems = TacticsList.ToComboBoxItems(x => x.Name);
            TacticBonusList = _data.TacticBonusList;
            // Assigned last so the SelectedTactic handler already sees _data and TacticBonusList;
            // with no matching ID the selection becomes null and the handler skips its work.
            SelectedTactic = TacticsList.FirstOrDefault(x => x.ID == _data.SelectedTacticId);
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == nameof(SelectedTactic) && SelectedTactic != null && _data != null && TacticBonusList != null)
            {
                // For example, saved ID 3 and selected ID 5 enables saving, while reselecting ID 3
                // disables it.
                IsSaveEnabled = SelectedTactic.ID != _data.SelectedTacticId;
                // Null when no bonus entry has the selected tactic.
                SelectedBonusList = TacticBonusList.FirstOrDefault(x => x.Tactic.ID == SelectedTactic.ID)?.CounterTactics;
            }
        }

        private async Task OpenTacticsPopup()
        {
            // Popup items keep TacticsList order, so the first tactic gets image tactic0 and the
            // returned SelectedIndex indexes straight back into TacticsList.
            var selection = new SelectionPopupViewModel
            {
                Title = "Tactics",
                SelectionItems = TacticsList.Select(x => new SelectionPopupItem
                {
                    Text = x.Name,
                    ImageName = $"tactic{Array.IndexOf(TacticsList, x)}"
                }).ToArray()
            };
            var popupResult = await _popupService.ShowPopupAsync<SelectionPopupViewModel>(selection);
            if (popupResult == PopupResult.Done)
            {
                SelectedTactic = TacticsList[selection.SelectedIndex];
            }
        }

        private async Task Save()
        {
            IsBusy = true;
            // Disabled before the call so saving cannot start again meanwhile; on success the
            // selection handler sets it again, on failure it is re-enabled and the error rethrown.
            IsSaveEnabled = false;
            IsSavingInProgress = true;
            try
            {
                // The returned data replaces the lists and reselects the saved tactic, which
                // normally leaves saving disabled.
                UpdateData(await _trainingService.SaveTacticTraining(SelectedTactic));
            }
            catch
            {
                IsSaveEnabled = true;
                throw;
            }
            finally
            {
                IsSavingInProgress = false;
                IsBusy = false;
            }
        }

    }
}
