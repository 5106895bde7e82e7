/*
 * Holds a club's training setup: the chosen match tactic and an intensity for each training area,
 * four camp dates, and an optional camp booking request. Every intensity is a plain int, so an
 * intensity of 0 is dropped on write and reads back as 0.
 */
namespace GALBERIX.Core.Json.Member
{
	using System;
	using System.Runtime.Serialization;
	
	
	[DataContract()]
	public partial class JsonTeamTraining: GALBERIX.Core.ServiceObject
	{
		
		[DataMember(EmitDefaultValue=false)]
		public System.Guid MatchTacticID
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int MatchTacticIntensity
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int TeamSkill
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int TeamSkillIntensity
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int SubSkill
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int SubSkillIntensity
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int FormIntensity
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int RegenerationIntensity
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int YouthValue
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int YouthIntensity
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int NoTrainingIntensity
		{
			get;
			set;
		}
		
		/// <summary>
		/// The four camp slots are separate string properties rather than a list, so any code that
		/// walks them must name each slot.
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public string Camp1Date
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public string Camp2Date
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public string Camp3Date
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public string Camp4Date
		{
			get;
			set;
		}
		
		/// <summary>
		/// Null means no booking is requested and is omitted. A value of 0 is still sent, because
		/// only null counts as the default for a nullable int.
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public Nullable<int> BookCamp
		{
			get;
			set;
		}
		
		/// <summary>
		/// When this is false it is not written, which matches a reader's default of false.
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public bool BookCampWithStars
		{
			get;
			set;
		}
	}
}
