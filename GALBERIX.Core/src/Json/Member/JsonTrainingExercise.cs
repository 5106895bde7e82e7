/*
 * Describes a training exercise and the club's progress in it: base points, duration and effect,
 * each with a decimal factor per level, the current and maximum level, and the speed-up cost. It
 * also carries display fields, a state, an optional booster type, and start and end dates as
 * strings. No level calculation happens here, so whatever combines a base value with its
 * LevelFactor does so elsewhere. Zero ints and 0m decimals are omitted on write, so a level-1
 * exercise with no factor set sends no factor key.
 */
namespace GALBERIX.Core.Json.Member
{
	using System;
	using System.Runtime.Serialization;
	
	
	[DataContract()]
	public partial class JsonTrainingExercise: GALBERIX.Core.ServiceObject
	{
		
		[DataMember(EmitDefaultValue=false)]
		public System.Guid ID
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public string Name
		{
			get;
			set;
		}
		
		/// <summary>
		/// Points is the base value and CurrentPoints is what the club holds now. Both are plain
		/// ints, so a 0 for either is omitted.
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public int Points
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int CurrentPoints
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public decimal PointsLevelFactor
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int MaxLevel
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int CurrentLevel
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int Duration
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public decimal DurationLevelFactor
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int SpeedUpCosts
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int TrainingCenterLevel
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public decimal Effect
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public decimal EffectLevelFactor
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public string Description
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public string Image
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int Order
		{
			get;
			set;
		}
		
		/// <summary>
		/// State is a bare int with no enum here. Its meaning comes from the server, and 0 is
		/// omitted.
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public int State
		{
			get;
			set;
		}
		
		/// <summary>
		/// Null means no booster and is not written. A BoosterType of 0 is still sent.
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public Nullable<int> BoosterType
		{
			get;
			set;
		}
		
		/// <summary>
		/// StartDate and EndDate are strings and are not parsed or compared in this class.
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public string StartDate
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public string EndDate
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int SnapPosition
		{
			get;
			set;
		}
	}
}
