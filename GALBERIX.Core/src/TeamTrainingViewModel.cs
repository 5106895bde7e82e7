/*
 * Holds the team training choice of a main skill and a sub skill and saves it through the training
 * service. UpdateData takes the server's training as the baseline, copies skills, efficiency and
 * status into bindable properties, and restarts the countdown to the decrease date.
 * OnPropertyChanged passes index and status changes on to the computed properties and recomputes
 * whether saving is allowed. Skill choices come from selection popups over slices of one shared
 * array of skill names, the first four as main skills and the rest as sub skills.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace GALBERIX.Core
{
    /// <summary>
    /// The team training tab of the Training screen: a main skill and a sub skill, and the efficiency
    /// of keeping them, which falls at the next decrease date.
    /// </summary>
    public class TeamTrainingViewModel : TrainingTimerViewModel
    {
        /// <summary>
        /// Skills below this index are main skills; a sub skill index is an offset from it, so sub
        /// index 0 is _skills[4].
        /// </summary>
        private const int _mainSkillsCount = 4;

        /// <summary>
        /// Every name lookup, combo list and popup slice indexes into this one array.
        /// </summary>
        private readonly string[] _skills = Skill.GetAllSkills();
        /// <summary>
        /// Null until UpdateData runs; while null, UpdateSaveEnabled has no baseline and saving is
        /// allowed only when forced.
        /// </summary>
        private TeamTrainingData _data;
        private bool _isForceSaveEnabled;
        private int _mainSkillIndex;
        private int _subSkillIndex;
        private decimal _efficiencyValue;
        private TeamTrainingStatus _teamTrainingStatus;
        private bool _isSaveEnabled;

        #region Properties

        /// <summary>
        /// Set by the tutorial: saving is allowed even when nothing was changed.
        /// </summary>
        public bool IsForceSaveEnabled { get => _isForceSaveEnabled; set => Set(ref _isForceSaveEnabled, value); }

        public List<ComboBoxItem> MainSkills { get; }

        public List<ComboBoxItem> SubSkills { get; }

        public int MainSkillIndex { get => _mainSkillIndex; set => Set(ref _mainSkillIndex, value); }

        public int SubSkillIndex { get => _subSkillIndex; set => Set(ref _subSkillIndex, value); }

        public string MainSkillName => _skills[MainSkillIndex];

        /// <summary>
        /// Sub indexes count from the first non-main skill: SubSkillIndex 2 reads _skills[6].
        /// </summary>
        public string SubSkillName => _skills[SubSkillIndex + _mainSkillsCount];

        public decimal EfficiencyValue { get => _efficiencyValue; set => Set(ref _efficiencyValue, value); }

        public TeamTrainingStatus TeamTrainingStatus { get => _teamTrainingStatus; set => Set(ref _teamTrainingStatus, value); }

        /// <summary>
        /// Builds a key from the status name, such as Efficiency_Boost, and translates it.
        /// </summary>
        public string EfficiencyText => $"Efficiency_{TeamTrainingStatus}".Translate();

        /// <summary>
        /// Warning maps to a warning state, Boost to success and Normal to none.
        /// </summary>
        public GeneralStatus DecreaseStatus => TeamTrainingStatus == TeamTrainingStatus.Warning ? GeneralStatus.Warning
            : TeamTrainingStatus == TeamTrainingStatus.Boost ? GeneralStatus.Success : GeneralStatus.None;

        public bool IsSaveEnabled { get => _isSaveEnabled; set => Set(ref _isSaveEnabled, value); }

        public ICommand SaveCommand { get; }

        public ICommand OpenMainSkillPopupCommand { get; }

        public ICommand OpenSubSkillPopupCommand { get; }

        #endregion

        public TeamTrainingViewModel()
        {
            // Both lists keep array order, so a main combo position equals its skill index and a
            // sub combo position equals its sub index.
            MainSkills = _skills.Take(_mainSkillsCount).ToComboBoxItems(x => x);
            SubSkills = _skills.Skip(_mainSkillsCount).ToComboBoxItems(x => x);
            // The command's can-execute check reads IsSaveEnabled.
            SaveCommand = new AsyncCommand(Save, () => IsSaveEnabled);
            // The main popup lists indexes 0 to 3 and the sub popup the rest, so the position
            // picked in the sub popup is already a sub index relative to index 4.
            OpenMainSkillPopupCommand = new AsyncCommand(() => OpenSkillPopup(0, _mainSkillsCount, x => MainSkillIndex = x));
            OpenSubSkillPopupCommand = new AsyncCommand(() => OpenSkillPopup(_mainSkillsCount, _skills.Length - _mainSkillsCount, x => SubSkillIndex = x));
        }

        public void SetForceSaveEnabled(bool enabled)
        {
            IsForceSaveEnabled = enabled;
        }

        /// <summary>
        /// Replaces the baseline and the shown values with server data; Save also calls it with the
        /// saved response.
        /// </summary>
        public void UpdateData(TeamTrainingData data)
        {
            // _data is assigned before the indexes so that each change handler compares the new
            // indexes against the new baseline, not the old one.
            _data = data;
            MainSkillIndex = data.MainSkill;
            SubSkillIndex = data.SubSkill;
            EfficiencyValue = data.Efficiency;
            TeamTrainingStatus = data.TrainingStatus;
            // The old countdown is stopped and its text cleared before SetEndDate starts one for
            // the new decrease date.
            StopTimer();
            TimeLeftText = null;
            SetEndDate(data.DecreaseDate.ParseToDate());
            // Recomputes the save state even if neither index changed and no change handler ran.
            UpdateSaveEnabled();
        }

        /// <summary>
        /// The base handler runs first, then the names computed from the changed property are
        /// raised.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            switch (propertyName)
            {
                case nameof(MainSkillIndex):
                    // MainSkillName is computed, so it needs its own notification; an index change
                    // can also enable or disable saving.
                    OnPropertyChanged(nameof(MainSkillName));
                    UpdateSaveEnabled();
                    break;
                case nameof(SubSkillIndex):
                    OnPropertyChanged(nameof(SubSkillName));
                    UpdateSaveEnabled();
                    break;
                // The status drives both the translated text and the display state.
                case nameof(TeamTrainingStatus):
                    OnPropertyChanged(nameof(EfficiencyText));
                    OnPropertyChanged(nameof(DecreaseStatus));
                    break;
                // Switching forced saving on or off changes whether saving is allowed.
                case nameof(IsForceSaveEnabled):
                    UpdateSaveEnabled();
                    break;
            }
        }

        private void UpdateSaveEnabled()
        {
            // && binds tighter than ||: saving is allowed when forced, or when data is loaded and
            // either index differs from it; with loaded main 1, choosing 2 enables saving and
            // going back to 1 disables it.
            IsSaveEnabled = IsForceSaveEnabled || _data != null && (MainSkillIndex != _data.MainSkill || SubSkillIndex != _data.SubSkill);
        }

        /// <summary>
        /// Shows the names from first to first+count-1, each with an image name from its absolute
        /// index (skill5 for index 5), and passes the popup's SelectedIndex, a position within that
        /// slice, to select.
        /// </summary>
        private async Task OpenSkillPopup(int first, int count, Action<int> select)
        {
            var selection = new SelectionPopupViewModel
            {
                Title = "Skills",
                SelectionItems = Enumerable.Range(first, count).Select(i => new SelectionPopupItem
                {
                    Text = _skills[i],
                    ImageName = $"skill{i}"
                }).ToArray()
            };
            // Only a Done result applies the choice; any other result leaves the index unchanged.
            if (await PopupService.ShowPopupAsync<SelectionPopupViewModel>(selection) == PopupResult.Done)
            {
                select(selection.SelectedIndex);
            }
        }

        /// <summary>
        /// Sends the current indexes; on OK the response becomes the new baseline through
        /// UpdateData.
        /// </summary>
        private async Task Save()
        {
            IsBusy = true;
            // Turned off first so the command's check reads false while the request is running.
            IsSaveEnabled = false;
            var response = await _trainingService.SaveTeamTraining(new TeamTrainingInfo { MainSkill = MainSkillIndex, SubSkill = SubSkillIndex });
            if (response.Status == ResponseStatus.OK)
            {
                UpdateData(response);
            }
            else
            {
                // On failure the baseline is unchanged, so saving is enabled again from the same
                // comparison and the user can retry.
                UpdateSaveEnabled();
            }
            IsBusy = false;
        }
    }
}
