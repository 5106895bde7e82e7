using System;
using System.Collections.Generic;
using System.Linq;

namespace GALBERIX.Core.Scoring
{
    public sealed class TrendPoint
    {
        public DateTime At;
        public double Value;
        public double Accuracy;
    }

    public sealed class TrendStats
    {
        public int Count;
        public double Value;
        public double Best;
        public double Accuracy;
    }

    public sealed class TrendDay
    {
        public DateTime Date;
        public TrendStats Stats;
    }

    public sealed class Trend
    {
        public List<TrendDay> Days;
        public TrendStats Now;
        public TrendStats Before;
    }

    /// <summary>
    /// Shape attempts into the day buckets a history chart shows, with the
    /// current window compared against the one before it. Pure.
    /// </summary>
    public static class Trends
    {
        public static readonly int[] Ranges = { 7, 30 };

        /// <summary>Midnight, ago days before now's day.</summary>
        public static DateTime DayStart(DateTime now, int ago)
        {
            return now.Date.AddDays(-ago);
        }

        public static DateTime Since(DateTime now)
        {
            return DayStart(now, Ranges[Ranges.Length - 1] * 2 - 1);
        }

        private static TrendStats Stats(List<TrendPoint> points, bool lowerWins)
        {
            if (points.Count == 0) return null;
            return new TrendStats
            {
                Count = points.Count,
                Value = points.Average(p => p.Value),
                Best = lowerWins ? points.Min(p => p.Value) : points.Max(p => p.Value),
                Accuracy = points.Average(p => p.Accuracy),
            };
        }

        public static Trend Of(IList<TrendPoint> points, int range, DateTime now,
            bool lowerWins = false, DateTime? reach = null)
        {
            var days = Enumerable.Range(0, range)
                .Select(i =>
                {
                    var date = DayStart(now, range - 1 - i);
                    return new TrendDay
                    {
                        Date = date,
                        Stats = Stats(points.Where(p => p.At >= date && p.At < DayStart(now, range - 2 - i)).ToList(), lowerWins),
                    };
                })
                .ToList();
            var windowStart = days[0].Date;
            var previous = DayStart(now, range * 2 - 1);
            return new Trend
            {
                Days = days,
                Now = Stats(points.Where(p => p.At >= windowStart && p.At < DayStart(now, -1)).ToList(), lowerWins),
                Before = (reach ?? DateTime.MinValue) <= previous
                    ? Stats(points.Where(p => p.At >= previous && p.At < windowStart).ToList(), lowerWins)
                    : null,
            };
        }

        /// <summary>
        /// The chart top by eye: a step that fits the value with room to
        /// spare. A new typist's 17 wpm charts on 0-20, not 0-50.
        /// </summary>
        public static double AxisTop(double max)
        {
            var step = max <= 20 ? 5 : max <= 60 ? 10 : max <= 120 ? 20 : 50;
            return Math.Max(step, Math.Ceiling(max / step) * step);
        }

        /// <summary>
        /// The accuracy axis floor: a little below the lowest value, in tens,
        /// never under 0 and never above 90.
        /// </summary>
        public static double AccuracyFloor(double min)
        {
            return Math.Min(90, Math.Max(0, Math.Floor((min - 2) / 10) * 10));
        }
    }
}
