/*
 * Shows a skills table and a line chart of the selected skill's training progress. Choosing a row
 * changes SelectedSkill, and the binding then builds a new gold LineChart from that skill's
 * TrainingProgress list. The chart margin and font size are converted from dp to pixels once in
 * the constructor. The bold font is read from the assets only when the first chart is built and is
 * then kept in _font for reuse.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using GALBERIX.Core;
using Microcharts;
using Microcharts.Droid;
using SkiaSharp;

namespace GALBERIX.Droid
{
	public class TrainingProgressView : BaseView<TrainingProgressViewModel>
	{
		SKTypeface _font;
		readonly int _fontSize;
		readonly int _chartMargin;
		ChartView _skillProgressChart;
		GTTableView _selectSkill;

		public TrainingProgressView(Context context)
			: base(context)
		{
			_chartMargin = 10.FromDPToPx(Context);
			_fontSize = 12.FromDPToPx(Context);
			SetContent(Resource.Layout.training);
			_skillProgressChart = FindViewById<ChartView>(Resource.Id.skills_progress_chart);
			_selectSkill = FindViewById<GTTableView>(Resource.Id.selectSkill);
			_selectSkill.RowHeight = 40;
			_selectSkill.HeaderRow = ViewModel.SkillsTableHeader;
			Bind(_selectSkill, "Rows", "SkillTableRows");
			// If TrainingProgress is not a List<ChartData>, GetChart returns null for the chart.
			Bind(_skillProgressChart, "Chart", "SelectedSkill", x => GetChart((x as SkillTrainingData).TrainingProgress, SKColors.Gold));
		}

		SKTypeface GetSkiaTypefaceFromAssetFont()
		{
			using (Stream stream = Context.Assets.Open("roboto_bold.ttf"))
			{
				// The asset stream is copied into memory and rewound to position 0 so that
				// SKTypeface reads the font from its first byte.
				MemoryStream memoryStream = new MemoryStream();
				stream.CopyTo(memoryStream);
				memoryStream.Flush();
				memoryStream.Position = 0;
				return SKTypeface.FromStream(memoryStream);
			}
		}

		Chart GetChart(object data, SKColor color)
		{
			var entries = data as List<ChartData>;
			if (entries == null)
			{
				return null;
			}
			// Entries is a lazy Select projection, so GetChartEntry runs whenever the chart
			// enumerates its entries.
			return new LineChart()
			{
				Entries = entries.Select(x => GetChartEntry(x, color)),
				LineMode = LineMode.Straight,
				BackgroundColor = SKColors.Transparent,
				LabelTextSize = _fontSize,
				LabelColor = SKColors.White,
				Margin = _chartMargin,
				EnableYFadeOutGradient = true,
				Typeface = _font ?? (_font = GetSkiaTypefaceFromAssetFont()),
				LabelOrientation = Orientation.Vertical,
				ValueLabelOrientation = Orientation.Vertical
			};
		}

		ChartEntry GetChartEntry(ChartData chartData, SKColor color)
		{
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
