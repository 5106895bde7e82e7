// Stand-in for the Microcharts charts and their Android view (no drawing here): charts hold the
// entries and settings they are given; ChartView holds its chart.
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using SkiaSharp;

namespace Microcharts
{
    public enum LineMode
    {
        None,
        Spline,
        Straight,
    }

    public enum Orientation
    {
        Horizontal,
        Vertical,
    }

    public class ChartEntry
    {
        public ChartEntry(float? value)
        {
            Value = value;
        }

        public float? Value { get; }
        public string Label { get; set; }
        public string ValueLabel { get; set; }
        public SKColor Color { get; set; } = SKColors.Black;
        public SKColor ValueLabelColor { get; set; } = SKColors.Black;
    }

    public abstract class Chart
    {
        private List<ChartEntry> _entries = new List<ChartEntry>();

        public IEnumerable<ChartEntry> Entries
        {
            get => _entries;
            set => _entries = value?.ToList() ?? new List<ChartEntry>();
        }

        public SKColor BackgroundColor { get; set; } = SKColors.White;
        public SKColor LabelColor { get; set; } = SKColors.Gray;
        public SKTypeface Typeface { get; set; }
        public float LabelTextSize { get; set; } = 16;
        public float Margin { get; set; } = 20;
    }

    public class PointChart : Chart
    {
        public Orientation LabelOrientation { get; set; } = Orientation.Vertical;
        public Orientation ValueLabelOrientation { get; set; } = Orientation.Vertical;
    }

    public class LineChart : PointChart
    {
        public LineMode LineMode { get; set; } = LineMode.Spline;
        public bool EnableYFadeOutGradient { get; set; }
    }
}

namespace Microcharts.Droid
{
    public class ChartView : Android.Views.View
    {
        public ChartView(Context context) : base(context)
        {
        }

        public ChartView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// Setting Chart only stores it and nothing is drawn, while Microcharts' ChartView redraws
        /// itself with the new chart.
        /// </summary>
        public Chart Chart { get; set; }
    }
}
