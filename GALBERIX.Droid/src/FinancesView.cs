/*
 * Shows finances in three tabs: a chart tab, then tables for yesterday and today. The chart tab
 * holds line charts for income, outcome and balance plus a no-data panel. ChartMode decides which
 * of these four is visible, since each tests for a different mode value. Each chart is rebuilt by
 * GetChart whenever its data property changes. Every chart shares the pixel sizes computed in the
 * constructor and a typeface loaded on first use. The titles of the two table tabs are replaced
 * when the view model's Yesterday or Today value changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Views;
using SkiaSharp;
using GALBERIX.Core;
using Microcharts;
using Microcharts.Droid;
using GALBERIX.Droid;

namespace GALBERIX.Droid
{
    public class FinancesView : BaseTabbedView<FinancesViewModel>
    {
        /// <summary>
        /// Holds the typeface. It stays null until the first chart is built and is then reused by
        /// every later chart.
        /// </summary>
        private SKTypeface _font;
        private readonly int _fontSize;
        private readonly int _chartMargin;

        public FinancesView(Context context) : base(context)
        {
            // dp values are converted to pixels once here; for example, 10 dp on a density-2
            // screen becomes 20 px.
            _chartMargin = 10.FromDPToPx(Context);
            _fontSize = 12.FromDPToPx(Context);
            var content = LayoutInflater.From(context).Inflate(Resource.Layout.ChartsWithTable, this, false);
            AddTab("FinanceHistory".Translate(), content);
            var incomeChart = content.FindViewById<ChartView>(Resource.Id.ChartView);
            // Each chart view is shown only when ChartMode equals its own mode value.
            Bind(incomeChart, nameof(incomeChart.Visibility), nameof(ViewModel.ChartMode), x => ((FinanceChartMode)x == FinanceChartMode.Income).ToVisibility(true));
            Bind(incomeChart, nameof(incomeChart.Chart), nameof(ViewModel.Income), x => GetChart(x as List<ChartData>, SKColors.Lime));
            var outcomeChart = content.FindViewById<ChartView>(Resource.Id.ChartView2);
            Bind(outcomeChart, nameof(outcomeChart.Visibility), nameof(ViewModel.ChartMode), x => ((FinanceChartMode)x == FinanceChartMode.Outcome).ToVisibility(true));
            Bind(outcomeChart, nameof(outcomeChart.Chart), nameof(ViewModel.Outcome), x => GetChart(x as List<ChartData>, new SKColor(255,85,85)));
            var balanceChart = content.FindViewById<ChartView>(Resource.Id.ChartView3);
            Bind(balanceChart, nameof(balanceChart.Visibility), nameof(ViewModel.ChartMode), x => ((FinanceChartMode)x == FinanceChartMode.Balance).ToVisibility(true));
            Bind(balanceChart, nameof(balanceChart.Chart), nameof(ViewModel.Balance), x => GetChart(x as List<ChartData>, SKColors.Gold));
            // This overload finds the no-data view by id inside content, and it becomes visible
            // when ChartMode is None.
            Bind(content, Resource.Id.ChartsTableChartNoData, "Visibility", nameof(ViewModel.ChartMode), x => ((FinanceChartMode)x == FinanceChartMode.None).ToVisibility(true));
            // The tables are added after the chart tab, so they sit at tab indexes 1 and 2, which
            // OnPropertyChanged uses.
            AddTable("Yesterday".Translate(), nameof(ViewModel.Yesterdays), nameof(ViewModel.YesterdaysTotal));
            AddTable("Today".Translate(), nameof(ViewModel.Todays), nameof(ViewModel.TodaysTotal));
        }

        /// <summary>
        /// The indexes passed to SetTabTitle depend on the tab order set in the constructor; adding
        /// a tab before the tables would retitle the wrong ones.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(ViewModel.Yesterday):
                    SetTabTitle(1, ViewModel.Yesterday);
                    break;
                case nameof(ViewModel.Today):
                    SetTabTitle(2, ViewModel.Today);
                    break;
            }
        }

        private void AddTable(string name, string vmProperty, string totalProperty)
        {
            var content = LayoutInflater.From(Context).Inflate(Resource.Layout.TableWithFooter, null, false);
            var table = content.FindViewById<GTTableView>(Resource.Id.TableView);
            // The header row is also the template for the footer cells below, so footer columns
            // match the table columns.
            table.HeaderRow = ViewModel.MailsHeader;
            var footer = content.FindViewById<GTTableRowView>(Resource.Id.TableViewFooter);
            footer.CreateCells(table.HeaderRow, false, -1);
            footer.Enabled = false;

            // Rows follow the day's entries and the footer row follows that day's total property.
            Bind(table, nameof(table.Rows), vmProperty);
            Bind(footer, nameof(footer.Row), totalProperty);

            AddTab(name, content);
        }

        /// <summary>
        /// Copies the font asset into a memory stream and rewinds it to position 0 so SkiaSharp
        /// reads it from the start. The asset stream is closed by the using block once the copy is
        /// done.
        /// </summary>
        SKTypeface GetSkiaTypefaceFromAssetFont()
        {
            using (var _stream = Context.Assets.Open("roboto_bold.ttf"))
            {
                var _ms = new MemoryStream();
                _stream.CopyTo(_ms);
                _ms.Flush();
                _ms.Position = 0;
                return SKTypeface.FromStream(_ms);
            }
        }

        /// <summary>
        /// Returns null for anything that is not a List&lt;ChartData&gt;, including null, so the
        /// chart view receives no chart.
        /// </summary>
        private Chart GetChart(object data, SKColor color)
        {
            if (!(data is List<ChartData> chartData))
                return null;
            var chart = new LineChart
            {
                Entries = chartData.Select(x => GetChartEntry(x, color)),
                LineMode = LineMode.Straight,
                BackgroundColor = SKColors.Transparent,
                LabelTextSize = _fontSize,
                LabelColor = SKColors.White,
                Margin = _chartMargin,
                EnableYFadeOutGradient = true,
                Typeface = _font ?? (_font = GetSkiaTypefaceFromAssetFont())
            };
            chart.LabelOrientation = Orientation.Horizontal;
            chart.ValueLabelOrientation = Orientation.Horizontal;
            return chart;
        }

        private ChartEntry GetChartEntry(ChartData chartData, SKColor color)
        {
            // The entry takes its numeric value from the data, and both the point and its value
            // label get the series color.
            return new ChartEntry(chartData.Value)
            {
                Label = chartData.Label,
                ValueLabel = chartData.ValueLabel,
                Color = color,
                ValueLabelColor = color
            };
        }
    }
}
