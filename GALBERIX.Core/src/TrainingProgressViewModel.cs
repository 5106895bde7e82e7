/*
 * Shows a player's training progress per skill as charts beside a selectable skill table. Update
 * fetches the progress for SelectedPlayerId and builds one chart per entry, paired by position
 * with the skill names. It then makes one table row per chart and selects the first.
 * TrainingProgressData is a serializable date/value pair.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class TrainingProgressData
    {
        /// <summary>
        /// EmitDefaultValue false leaves a null Date or a zero Value out of the serialized output.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Date { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal Value { get; set; }
    }

    //Track the training progress of a player on a per skill basis
    public class TrainingProgressViewModel : PlayerInfoViewModel
    {
        private readonly ISquadService _squadService;

        /// <summary>
        /// Skill names in a fixed order; progress entry i is labelled with _skills[i], so the
        /// service's entries must follow the same order.
        /// </summary>
        private readonly string[] _skills;

        private List<ITableRow> _skillTableRows;
        public List<ITableRow> SkillTableRows { get => _skillTableRows; set => Set(ref _skillTableRows, value); }
        public HeaderRow SkillsTableHeader => new HeaderRow(new HeaderCell("Skills".Translate(), 1, TableCellAlignment.Center));

        private SkillTrainingData _selectedSkill;
        public SkillTrainingData SelectedSkill { get => _selectedSkill; set => Set(ref _selectedSkill, value); }

        private List<SkillTrainingData> _trainingProgress;
        public List<SkillTrainingData> TrainingProgress { get => _trainingProgress; set => Set(ref _trainingProgress, value); }

        protected override string InfoName => "Training progress".Translate();

        public TrainingProgressViewModel(ISquadService squadService)
        {
            _squadService = squadService;
            _skills = Skill.GetAllSkills();
        }

        public override async Task Update()
        {
            await base.Update();

            // A non-OK status or empty progress returns and keeps the previous rows and charts.
            TrainingProgressResponse response = await _squadService.GetTrainingProgress(SelectedPlayerId);
            if (response.Status == ResponseStatus.OK)
            {
                if (response.Progress == null || response.Progress.Count == 0)
                    return;
                var tp = new List<SkillTrainingData>();
                for (int i = 0; i < response.Progress.Count; i++)
                {
                    // Dates are parsed from strings, and values are formatted with two decimals.
                    tp.Add(new SkillTrainingData(_skills[i], ChartData.CreateChart(
                        response.Progress[i],
                        x => x.Date.ParseToDate(),
                        x => x.Value,
                        "N2")));
                }

                var skillTableRows = new List<ITableRow>();
                foreach (var training in tp)
                {
                    var row = new TableRow(new TextCell(training.Name));
                    // The lambda captures this row and its chart, so each row selects itself when
                    // tapped.
                    row.Command = new Command(() => SelectRow(row, training));
                    skillTableRows.Add(row);
                }

                TrainingProgress = tp;
                SkillTableRows = skillTableRows;
                // The emptiness check above ensures index 0 exists.
                SelectRow(skillTableRows[0], tp[0]);
            }
        }

        /// <summary>
        /// Marks only the given row as selected. SkillTableRows is still the same list instance, so
        /// its change is raised by hand to refresh the table.
        /// </summary>
        private void SelectRow(ITableRow selectedRow, SkillTrainingData skill)
        {
            foreach (var row in SkillTableRows)
                if (row is TableRow tableRow)
                    tableRow.IsSelected = tableRow == selectedRow;

            SelectedSkill = skill;
            OnPropertyChanged(nameof(SkillTableRows));
        }
    }
}
