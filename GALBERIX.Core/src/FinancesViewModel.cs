/*
 * Builds the finance screen. UpdateFinances fetches today's and yesterday's bookings, groups them
 * into expandable table rows and adds a signed total row for each day. UpdateHistory fetches the
 * history at most once per calendar day and turns its income, expense and balance series into
 * chart points through ChartData.CreateChart. The chart mode picked from the shell context menu is
 * applied only if that series has points, and any failure during an update is tracked and sets the
 * mode to None.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public class ChartData
    {
        public string Label { get; set; }
        public string ValueLabel { get; set; }

        public float Value { get; set; }

        /// <summary>
        /// Without a format the label is the value cut to a whole number and shortened; with a
        /// format the decimal itself is formatted. The label always keeps the unshifted value.
        /// </summary>
        private static ChartData FromDateValue(DateTime date, decimal value, string valueFormat = null)
        {
            return new ChartData
            {
                Value = (float)value,
                Label = string.Format("{0:dd.MM}", date),
                ValueLabel = string.IsNullOrEmpty(valueFormat) ? ((long)value).ToShortValue() : value.ToString(valueFormat)
            };
        }

        public static List<ChartData> CreateChart<T>(IEnumerable<T> source, Func<T, DateTime> dateSelector, Func<T, decimal> valueSelector, string valueFormat = null)
        {
            // A null or empty source gives an empty list, which SetMode treats as no chart.
            if (source == null || source.Count() == 0)
                return new List<ChartData>();

            var data = source.Select(x => FromDateValue(dateSelector.Invoke(x), valueSelector.Invoke(x), valueFormat)).ToList();

            var minValue = data.Min(x => x.Value);
            var maxValue = data.Max(x => x.Value);

            // When all values are equal, they are returned unshifted.
            if (minValue == maxValue)
                return data;

            // Shifts the points so the lowest one sits 10% of the range above zero. For example,
            // with min 100 and max 200, minChartValue is 90 and the values become 10 to 110.
            var minChartValue = (minValue - (maxValue - minValue) * 0.1f);
            foreach (var item in data)
                item.Value -= minChartValue;

            return data;
        }
    }

    public class FinancesViewModel : BaseViewModel
    {
        private readonly INewTeamService _teamService;
        private List<ChartData> _income;
        private List<ChartData> _outcome;
        private List<ChartData> _balance;
        private List<ITableRow> _yesterdays;
        private List<ITableRow> _todays;
        private ITableRow _todaysTotal;
        private ITableRow _yesterdaysTotal;
        /// <summary>
        /// MinValue makes the first update always fetch the history.
        /// </summary>
        private DateTime _lastHistoryFetched = DateTime.MinValue;
        private string _today;
        private string _yesterday;
        private FinanceChartMode _chartMode;

        public List<ChartData> Income { get => _income; set => Set(ref _income, value); }

        public List<ChartData> Outcome { get => _outcome; set => Set(ref _outcome, value); }

        public List<ChartData> Balance { get => _balance; set => Set(ref _balance, value); }

        public List<ITableRow> Yesterdays { get => _yesterdays; set => Set(ref _yesterdays, value); }

        public List<ITableRow> Todays { get => _todays; set => Set(ref _todays, value); }

        public ITableRow TodaysTotal { get => _todaysTotal; set => Set(ref _todaysTotal, value); }

        public ITableRow YesterdaysTotal { get => _yesterdaysTotal; set => Set(ref _yesterdaysTotal, value); }

        public string Today { get => _today; set => Set(ref _today, value); }

        public string Yesterday { get => _yesterday; set => Set(ref _yesterday, value); }

        public FinanceChartMode ChartMode { get => _chartMode; set => Set(ref _chartMode, value); }

        /// <summary>
        /// Its three columns match the image, text and amount cells built in GetTableRows and
        /// GetTotal.
        /// </summary>
        public HeaderRow MailsHeader
        {
            get
            {
                return new HeaderRow(new HeaderCell[]
                {
                    new HeaderCell(string.Empty, 1, TableCellAlignment.Left, CellType.Image),
                    new HeaderCell("Description".Translate(), 3, TableCellAlignment.Left),
                    new HeaderCell("Amount".Translate(), 1, TableCellAlignment.Right),
                });
            }
        }

        public FinancesViewModel(INewTeamService teamService)
        {
            _teamService = teamService;

            // One command serves all three menu entries, and each entry's parameter selects the
            // mode.
            var command = new Command<FinanceChartMode>(SetMode);

            ShellViewModel.SetContextMenuImage(ScreenIdentifier.Finances, 0, "menu_finance");
            ShellViewModel.AddContextMenuItem(ScreenIdentifier.Finances, 0, "Balance".Translate(), command, FinanceChartMode.Balance);
            ShellViewModel.AddContextMenuItem(ScreenIdentifier.Finances, 0, "Income".Translate(), command, FinanceChartMode.Income);
            ShellViewModel.AddContextMenuItem(ScreenIdentifier.Finances, 0, "Outcome".Translate(), command, FinanceChartMode.Outcome);
        }

        private void SetMode(FinanceChartMode chartMode)
        {
            // Any mode other than Income or Outcome, None included, checks the Balance series.
            var source = chartMode == FinanceChartMode.Income ? Income : (chartMode == FinanceChartMode.Outcome ? Outcome : Balance);

            if (source == null || source.Count == 0)
            {
                ChartMode = FinanceChartMode.None;
                return;
            }

            ChartMode = chartMode;
        }

        public override async Task Update()
        {
            Title = "Finances".Translate();

            try
            {
                // Finances load before history, so if they throw, the history fetch is skipped for
                // this update.
                await UpdateFinances();
                await UpdateHistory();
            }
            catch (Exception ex)
            {
                ChartMode = FinanceChartMode.None;
                AppAnalytics.Instance.TrackError(ex);
            }
        }

        private async Task UpdateFinances()
        {
            FinancesResponse finances = await _teamService.GetFinances();
            YesterdaysTotal = GetTotal(finances.Yesterdays);
            TodaysTotal = GetTotal(finances.Todays);
            Today = string.Format("Today".Translate(), finances.Today);
            Yesterday = string.Format("Yesterday".Translate(), finances.Yesterday);

            Yesterdays = GetTableRows(finances.Yesterdays, nameof(Yesterdays));
            Todays = GetTableRows(finances.Todays, nameof(Todays));
        }

        private List<ITableRow> GetTableRows(List<FinanceData> finances, string property)
        {
            var res = new List<ITableRow>();
            // Groups by booking type together with the earning flag, so a type that has both
            // earnings and expenses yields two rows.
            foreach (var group in finances.GroupBy(x => (x.BookingType, x.IsEarning)))
            {
                // The sum is unsigned; the sign shown comes only from IsEarning.
                var sum = group.Sum(x => x.Value);
                var row = new ExpandableTableRow(new TableCell[]
                       {
                            new ImageCell("arrow_right"),
                            new TextCell(group.Key.BookingType, TableCellAlignment.Left),
                            new TextCell($"{(group.Key.IsEarning ? "+" : "-")}{sum:N0} €", TableCellAlignment.Right, group.Key.IsEarning ? TableCellColor.Positive : TableCellColor.Default)
                       });

                foreach (var item in group)
                {
                    // Subrows stay on the parent row and enter the list only when ExpandCollapse
                    // inserts them.
                    row.Subrows.Add(new TableRow(new TableCell[]
                    {
                        new ImageCell(string.Empty),
                        new TextCell("        " + (!string.IsNullOrEmpty(item.Description) ? item.Description : group.Key.BookingType), TableCellAlignment.Left),
                         new TextCell($"{(group.Key.IsEarning ? "+" : "-")}{item.Value:N0} €", TableCellAlignment.Right, group.Key.IsEarning ? TableCellColor.Positive : TableCellColor.Default)
                    })
                    { Background = TableRowBackground.Inactive });
                }

                // The closure captures this list and the property name, so a click edits the list
                // in place and notifies the right table.
                row.Command = new Command(() => ExpandCollapse(row, res, property));
                res.Add(row);
            }
            return res;
        }

        /// <summary>
        /// Collapses every other group, removes all non-expandable rows (the subrows currently
        /// shown), toggles the selected group, and if it is now open, inserts its subrows right
        /// after it.
        /// </summary>
        private void ExpandCollapse(ExpandableTableRow selectedRow, List<ITableRow> list, string property)
        {
            var inactiveRows = new List<ITableRow>();
            foreach (var row in list)
            {
                if (row is ExpandableTableRow expandable)
                {
                    if (expandable != selectedRow) expandable.IsExpanded = false;
                }
                else
                {
                    inactiveRows.Add(row);
                }
            }

            foreach (var row in inactiveRows)
            {
                list.Remove(row);
            }
            selectedRow.IsExpanded = !selectedRow.IsExpanded;

            if (selectedRow.IsExpanded)
            {
                // The index is taken after the removal, so the subrows land directly below the
                // selected row.
                list.InsertRange(list.IndexOf(selectedRow) + 1, selectedRow.Subrows);
            }
            // The list instance does not change, so the change is raised by hand for Todays or
            // Yesterdays.
            OnPropertyChanged(property);
        }

        private ITableRow GetTotal(List<FinanceData> list)
        {
            // Earnings add and expenses subtract; for example, earning 500 and expense 200 give a
            // total of 300, shown as "+300 €".
            var total = list.Sum(x => x.Value * ((x.IsEarning) ? 1 : -1));
            // A total of exactly zero is not positive, so it gets the "-" prefix and the default
            // color.
            var positive = total > 0;

            return new TableRow(new TableCell[]{
                            new ImageCell(string.Empty),
                            new TextCell("Total".Translate(), TableCellAlignment.Left, TableCellColor.Accent),
                            new TextCell($"{(positive ? "+" : "-")}{Math.Abs(total):N0} €", TableCellAlignment.Right, positive ? TableCellColor.Positive : TableCellColor.Default)
                        });
        }

        private async Task UpdateHistory()
        {
            // The history is fetched again only once Balance exists and the last fetch fell on an
            // earlier calendar day.
            if (Balance != null && _lastHistoryFetched.Date == DateTime.Now.Date)
                return;

            // The time is stamped before the request. If the first fetch fails, Balance stays null
            // and the next update tries again.
            _lastHistoryFetched = DateTime.Now;
            FinanceHistoryResponse history = await _teamService.GetFinanceHistory();

            // Fewer than two history points give no chart.
            if (history.FinanceHistory == null || history.FinanceHistory.Count <= 1)
            {
                ChartMode = FinanceChartMode.None;
                return;
            }

            Income = ChartData.CreateChart(history.FinanceHistory, x => x.Date, x => x.Income);
            Outcome = ChartData.CreateChart(history.FinanceHistory, x => x.Date, x => x.Outcome);
            Balance = ChartData.CreateChart(history.FinanceHistory, x => x.Date, x => x.Balance);

            // Switches to Balance only when no chart is shown, so a mode the user picked is kept.
            if (ChartMode == FinanceChartMode.None)
                ChartMode = FinanceChartMode.Balance;
        }
    }
}
