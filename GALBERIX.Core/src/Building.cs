/*
 * Holds a building's layout, level and build data, and derives from them the values the popups
 * need: a tier for the image, whether the building can go up or down, and the build duration and
 * end time. When the building has subproperties, as the stadium does for its place types, the
 * level, duration and end questions are answered from those subproperties instead of from Level
 * and Data.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALBERIX.Core
{
    public class Building
    {
        public Guid Id { get; set; }
        public float X { get; set; }
        public float Y { get; set; }

        public float Height { get; set; }
        public float Width { get; set; }

        public BuildingData Data { get; set; }
        public List<BuildingData> Subproperties { get; set; }

        public string ImageName { get; set; }
        public int Level { get; set; }

        public int CurrentMaxLevel { get; set; }

        /// <summary>
        /// Defaults used by Tier; any Level at or above MaxLevel maps straight to MaxTier.
        /// </summary>
        public int MaxLevel { get; set; } = 20;
        public int MaxTier { get; set; } = 6;

        public bool HasWarning { get; set; }

        /// <summary>
        /// Levels below MaxLevel spread over tiers 0 to MaxTier - 1, rounding up. With the
        /// defaults: level 0 gives 0, level 10 gives ceil(10 / 20 * 5) = 3, level 19 gives
        /// ceil(4.75) = 5, and level 20 gives 6.
        /// </summary>
        public int Tier
        {
            get
            {
                if (Level < MaxLevel)
                    return (int)Math.Ceiling((float)Level / MaxLevel * (MaxTier - 1));
                else
                    return MaxTier;
            }
        }

        public bool IsUnderConstruction { get; set; }

        /// <summary>
        /// The tier is appended as two digits, e.g. ImageName "gym" at tier 3 gives
        /// "building_gym03"; under construction the bare key is used.
        /// </summary>
        public string CurrentImageName
        {
            get
            {
                if (!IsUnderConstruction)
                    return $"{Key}{Tier:00}";
                else
                    return Key;
            }
        }

        private bool HasSubproperties => Subproperties != null && Subproperties.Count > 0;

        /// <summary>
        /// Without subproperties the limit is CurrentMaxLevel, not MaxLevel; with them, the result
        /// is true if any subproperty is below its MaxValue.
        /// </summary>
        public bool IsNotMaxLevel
        {
            get
            {
                if (!HasSubproperties)
                    return Level < CurrentMaxLevel;
                else
                    return Subproperties.Any(x => x.CurrentValue < x.MaxValue);
            }
        }

        public bool IsNotMinLevel
        {
            get
            {
                if (!HasSubproperties)
                    return Level > 0;
                else
                    return Subproperties.Any(x => x.CurrentValue > 0);
            }
        }
        
        /// <summary>
        /// With subproperties the durations add up, while BuildEnd takes the latest end, so the
        /// countdown runs until the last one finishes.
        /// </summary>
        public double TotalBuildSeconds
        {
            get
            {
                if (!HasSubproperties)
                    return Data.TotalBuildSeconds;
                else
                    return Subproperties.Sum(x => x.TotalBuildSeconds);
            }
        }

        public DateTime BuildEnd
        {
            get
            {
                // HasSubproperties guarantees a non-empty list, so Max has elements to compare.
                if (!HasSubproperties)
                    return Data.BuildEndValue;
                else
                    return Subproperties.Max(x => x.BuildEndValue);
            }
        }

        private string Key => "building_" + ImageName;
    }
}
