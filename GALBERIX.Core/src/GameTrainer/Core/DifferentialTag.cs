/*
 * Finds which of several candidate addresses holds a game value by giving each one a distinct
 * marker and watching which one the game changes. PlanMarkers chooses the marker values and their
 * spacing. A DifferentialSession keeps one tag per candidate, with its original and marker value,
 * plus that spacing as Step and the HUD targets. TryResolveWinner is polled against a memory
 * source; when it picks a tag, FinalizeWinner restores every other candidate and copies the
 * winning value onto the HUD targets. RestoreAll reverts every candidate.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Linq;

namespace GameTrainer.Core
{
    /// <summary>
    /// Original holds raw bytes; when present, restores use them in preference to writing
    /// OriginalValue through the type.
    /// </summary>
    public sealed record DifferentialTag(FoundValue Candidate, double OriginalValue, double MarkerValue, int Index, byte[]? Original = null);

    /// Live validation session for the Try Now differential watch.
    public sealed class DifferentialSession
    {
        public IReadOnlyList<DifferentialTag> Tags { get; }
        public IReadOnlyList<FoundValue> HudTargets { get; }
        public double Step { get; }

        public DifferentialSession(IReadOnlyList<DifferentialTag> tags, IReadOnlyList<FoundValue> hudTargets, double step)
        {
            Tags = tags;
            HudTargets = hudTargets;
            Step = step;
        }

        public DifferentialTag? TryResolveWinner(IMemorySource mem)
        {
            if (Tags.Count == 0) return null;
            // A value counts as near a marker within 45% of the spacing, so with Step 100 a
            // reading up to 45 from its marker still matches, while neighbouring markers stay 100
            // apart.
            double threshold = Step * 0.45;

            // 1. HUD-confirmed winner
            double? hudLive = default;
            // The first HUD target whose live value has moved from Previous by more than MoveTol
            // supplies hudLive; unreadable targets are skipped.
            foreach (var ft in HudTargets)
            {
                try
                {
                    double live = mem.Read(ft.Type, ft.Address);
                    if (double.IsFinite(live) && Math.Abs(live - ft.Previous) > MoveTol(ft.Previous))
                    {
                        hudLive = live;
                        break;
                    }
                }
                catch (ExternalMemoryException) { }
            }

            int rearmed = 0;
            int stillLow = 0;
            DifferentialTag? stillLowWinner = null;

            foreach (var tag in Tags)
            {
                double live;
                try
                {
                    live = mem.Read(tag.Candidate.Type, tag.Candidate.Address);
                }
                catch (ExternalMemoryException)
                {
                    continue;
                }

                if (!double.IsFinite(live)) continue;

                // With OriginalValue 100, MarkerValue 300 and Step 100, tol is 0.5 and threshold
                // is 45. A live 290 has left the marker, is within 45 of it and is closer to it
                // than to 100, so it wins. A live 100.3 counts as rearmed, and a live 300 counts
                // as still on its marker.
                double distToMarker = Math.Abs(live - tag.MarkerValue);
                double distToOriginal = Math.Abs(live - tag.OriginalValue);
                double tol = MoveTol(tag.OriginalValue);
                bool reachesOriginal = distToOriginal <= tol;
                // Only for markers above the original: any value strictly between the two, more
                // than tol from each, also counts as a reaction, even when it is beyond threshold
                // from the marker.
                bool isIntermediate = tag.MarkerValue > tag.OriginalValue &&
                                      live > tag.OriginalValue + tol &&
                                      live < tag.MarkerValue - tol;

                // Tags are checked in order and the first match returns, so an earlier tag wins if
                // several react in the same poll.
                if (!reachesOriginal && distToMarker > tol && (distToMarker <= threshold || isIntermediate) && distToOriginal > distToMarker)
                {
                    FinalizeWinner(mem, tag, live);
                    return tag;
                }

                // A moved HUD value within threshold of this tag's marker, and more than threshold
                // from its original, names this tag, and the HUD reading becomes the winning
                // value.
                if (hudLive is double hudVal && Math.Abs(hudVal - tag.MarkerValue) <= threshold && Math.Abs(hudVal - tag.OriginalValue) > threshold)
                {
                    FinalizeWinner(mem, tag, hudVal);
                    return tag;
                }

                // A tag back within tol of its original counts as rearmed; a tag still on its
                // marker is counted for the fallback below.
                if (reachesOriginal)
                    rearmed++;
                else if (distToMarker <= tol)
                {
                    stillLow++;
                    stillLowWinner = tag;
                }
            }

            // Fallback: when every tag but one is back at its original and that one still holds
            // its marker, it wins with its marker as the value.
            if (Tags.Count >= 2 && rearmed == Tags.Count - 1 && stillLow == 1 && stillLowWinner != null)
            {
                FinalizeWinner(mem, stillLowWinner, stillLowWinner.MarkerValue);
                return stillLowWinner;
            }

            return null;
        }

        /// <summary>
        /// The tolerance is 5% of the reference's magnitude, clamped to 0.01 to 0.5: 100 gives 0.5,
        /// 4 gives 0.2 and 0 gives 0.01.
        /// </summary>
        internal static double MoveTol(double reference) => Math.Min(0.5, Math.Max(0.01, Math.Abs(reference) * 0.05));

        internal static bool PlanMarkers(IReadOnlyList<FoundValue> gameplay, out double[] markers, out double step)
        {
            markers = Array.Empty<double>();
            step = 0;
            int n = gameplay.Count;
            if (n < 2) return false;

            // lo and hardHi are the tightest bounds shared by all candidate types. anyFloat is
            // true only when every candidate is Single or Double; all-float values within 0 to
            // 1.05 restrict the last choice below to 0.05 to 0.95.
            double lo = gameplay.Max(c => c.Type.NumericBounds().Lo);
            double hardHi = gameplay.Min(c => c.Type.NumericBounds().Hi);
            double minPrev = gameplay.Min(c => c.Previous);
            double maxPrev = gameplay.Max(c => c.Previous);
            bool anyFloat = gameplay.All(c => c.Type == ValType.Single || c.Type == ValType.Double);
            bool suspectMaxStat = anyFloat && minPrev >= 0 && maxPrev <= 1.05;

            // First choice, for float values of at least 10: evenly spaced markers below the
            // smallest value. With minPrev 100, n 3 and lo under 1, d is floor(99 / 3.5) = 28,
            // giving 16, 44 and 72. A spacing under 5 skips this choice, and the spacing is capped
            // at 100.
            if (!suspectMaxStat && anyFloat && minPrev >= 10)
            {
                double d = Math.Floor((minPrev - Math.Max(lo, 1)) / (n + 0.5));
                if (d >= 5)
                {
                    d = Math.Min(d, 100.0);
                    double topV = Math.Floor(minPrev - d);
                    double[] asc = new double[n];
                    for (int k = 0; k < n; k++) asc[k] = topV - k * d;
                    Array.Sort(asc);
                    if (ValidLadder(asc, gameplay, d, Math.Max(lo, 1), hardHi))
                    {
                        markers = asc;
                        step = d;
                        return true;
                    }
                }
            }

            if (!suspectMaxStat)
            {
                // Second choice: a band above every value, with a round step picked by the largest
                // magnitude. With maxPrev 250, s0 and bandLo are both 1000, giving 1000, 2000 and
                // 3000 for three candidates. bandLo moves up one step if it is less than half a
                // step above maxPrev.
                double maxMag = Math.Max(1, gameplay.Max(c => Math.Abs(c.Previous)));
                double s0 = maxMag >= 100 ? 1000 : (maxMag >= 10 ? 100 : 10);
                double bandLo = Math.Floor(maxMag / s0) * s0 + s0;
                if (bandLo - maxPrev < s0 * 0.5) bandLo += s0;
                if (bandLo >= lo && bandLo + (n - 1) * s0 <= hardHi)
                {
                    if (minPrev < 0 || bandLo > 0)
                    {
                        double[] band = new double[n];
                        for (int k = 0; k < n; k++) band[k] = bandLo + k * s0;
                        if (ValidLadder(band, gameplay, s0, lo, hardHi))
                        {
                            markers = band;
                            step = s0;
                            return true;
                        }
                    }
                }
            }

            // Last choice: try every split of the markers between below minPrev and above maxPrev,
            // and keep the largest step that ValidLadder accepts, capped at maxStep and no lower
            // than floorS.
            double safeLo = suspectMaxStat ? 0.05 : (minPrev >= 0 ? Math.Max(lo, 1.0) : lo);
            double safeHi = suspectMaxStat ? 0.95 : hardHi;
            double maxStep = suspectMaxStat ? 0.25 : 1000.0;
            double floorS = suspectMaxStat ? 0.1 : 2.0;
            bool integral = !anyFloat;
            double roomBelow = Math.Max(0, minPrev - safeLo);
            double roomAbove = Math.Max(0, safeHi - maxPrev);
            double bestStep = 0;
            double[]? best = null;

            for (int nBelow = 0; nBelow <= n; nBelow++)
            {
                int nAbove = n - nBelow;
                // nBelow markers at step s, with a first gap of 0.6s, span (nBelow - 0.4) * s, so
                // dividing the room by this keeps that side inside its range; the same holds
                // above.
                double s = Math.Min(Math.Min(
                    nBelow > 0 ? roomBelow / (nBelow - 0.4) : double.PositiveInfinity,
                    nAbove > 0 ? roomAbove / (nAbove - 0.4) : double.PositiveInfinity), maxStep);
                // The step is floored for integer types and truncated to two decimals for floats,
                // so rounding never enlarges it past the room.
                s = integral ? Math.Floor(s) : Math.Round(s, 2, MidpointRounding.ToZero);
                if (s < floorS || s <= bestStep) continue;

                double[] candidate = new double[n];
                int output = 0;

                if (nBelow > 0)
                {
                    // The first marker sits a full step from the existing values when the side has
                    // room for that, otherwise 0.6 of a step, as the step formula reserved.
                    double gap = nBelow * s <= roomBelow ? s : 0.6 * s;
                    double top = integral ? Math.Floor(minPrev - gap) : Math.Round(minPrev - gap, 4);
                    for (int i = 0; i < nBelow; i++)
                        candidate[output++] = top - i * s;
                }

                if (nAbove > 0)
                {
                    double gap = nAbove * s <= roomAbove ? s : 0.6 * s;
                    double bottom = integral ? Math.Ceiling(maxPrev + gap) : Math.Round(maxPrev + gap, 4);
                    for (int i = 0; i < nAbove; i++)
                        candidate[output++] = bottom + i * s;
                }

                // Sorting puts the downward-generated markers in ascending order for ValidLadder's
                // spacing check.
                Array.Sort(candidate);

                if (ValidLadder(candidate, gameplay, s, safeLo, safeHi))
                {
                    bestStep = s;
                    best = candidate;
                }
            }

            if (best == null) return false;

            markers = best;
            step = bestStep;
            return true;
        }

        private static bool ValidLadder(double[] cand, IReadOnlyList<FoundValue> gameplay, double s, double safeLo, double safeHi)
        {
            // A ladder is rejected if any marker is non-finite, outside the safe range (with 1e-9
            // slack), or closer than s to the marker before it.
            double half = s * 0.5;
            for (int k = 0; k < cand.Length; k++)
            {
                double v = cand[k];
                if (!double.IsFinite(v) || v < safeLo - 1e-9 || v > safeHi + 1e-9) return false;
                if (k > 0 && v - cand[k - 1] < s - 1e-9) return false;

                foreach (var c in gameplay)
                {
                    // Each marker must survive a round trip through every candidate's type to
                    // within half its tolerance. It must also differ from that candidate's
                    // previous value by at least half a step and by more than the tolerance.
                    double actual = ValTypeExtensions.ToNumeric(c.Type, ValTypeExtensions.FromNumeric(c.Type, v), 0);
                    double tol = MoveTol(c.Previous);
                    if (!double.IsFinite(actual) || Math.Abs(actual - v) > tol * 0.5) return false;

                    double confirm = Math.Abs(actual - c.Previous);
                    if (confirm < half - 1e-9 || confirm <= tol + 1e-9) return false;
                }
            }
            return true;
        }

        public void RestoreAll(IMemorySource mem)
        {
            foreach (var tag in Tags)
            {
                if (PointerSliceGuard.IsPointerSlice(mem, tag.Candidate.Type, tag.Candidate.Address, tag.MarkerValue, tag.OriginalValue))
                    continue;

                try
                {
                    // Saved bytes are used when they cover the type's size and WriteBytes reports
                    // success; otherwise OriginalValue is written through the type. A failure on
                    // one address is ignored so the rest are still restored.
                    if (tag.Original != null && tag.Original.Length >= tag.Candidate.Type.SizeInBytes() &&
                        mem.WriteBytes(tag.Candidate.Address, tag.Original))
                    {
                        continue;
                    }
                    mem.Write(tag.Candidate.Type, tag.Candidate.Address, tag.OriginalValue);
                }
                catch (ExternalMemoryException) { }
            }
        }

        private void FinalizeWinner(IMemorySource mem, DifferentialTag winner, double winningLiveValue)
        {
            foreach (var tag in Tags)
            {
                // The comparison is by address, so any tag sharing the winner's address keeps its
                // current value.
                if (tag.Candidate.Address == winner.Candidate.Address)
                    continue;
                    
                if (PointerSliceGuard.IsPointerSlice(mem, tag.Candidate.Type, tag.Candidate.Address, tag.MarkerValue, tag.OriginalValue))
                    continue;
                    
                try
                {
                    if (tag.Original != null && tag.Original.Length >= tag.Candidate.Type.SizeInBytes() &&
                        mem.WriteBytes(tag.Candidate.Address, tag.Original))
                    {
                        continue;
                    }
                    mem.Write(tag.Candidate.Type, tag.Candidate.Address, tag.OriginalValue);
                }
                catch (ExternalMemoryException) { }
            }

            // A non-finite winning value is copied nowhere; otherwise every HUD target not flagged
            // by PointerSliceGuard receives it.
            if (!double.IsFinite(winningLiveValue)) return;

            foreach (var ht in HudTargets)
            {
                if (PointerSliceGuard.IsPointerSlice(mem, ht.Type, ht.Address, ht.Previous, null))
                    continue;
                try
                {
                    mem.Write(ht.Type, ht.Address, winningLiveValue);
                }
                catch (ExternalMemoryException) { }
            }
        }
    }
}
