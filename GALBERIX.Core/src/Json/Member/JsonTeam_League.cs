/*
 * One club's league record for a season, keyed by LeagueID, TeamID and SeasonID. Results, goals
 * and points are stored split into home and away counters, and no totals are computed here. A
 * caller derives any totals, for example WinsHome 5 plus WinsAway 3 gives 8 wins. Zero counters
 * are omitted when written and read back as 0, so a team with no away games sends only its home
 * figures.
 */
namespace GALBERIX.Core.Json.Member
{
	using System;
	using System.Runtime.Serialization;
	
	
	[DataContract()]
	public partial class JsonTeam_League: GALBERIX.Core.ServiceObject
	{
		
		[DataMember(EmitDefaultValue=false)]
		public System.Guid ID
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public System.Guid LeagueID
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public System.Guid TeamID
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public System.Guid SeasonID
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int Matches
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int WinsHome
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int DrawsHome
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int LossesHome
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int WinsAway
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int DrawsAway
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int LossesAway
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int GoalsScoredHome
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int GoalsScoredAway
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int GoalsAgainstHome
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int GoalsAgainstAway
		{
			get;
			set;
		}
		
		/// <summary>
		/// PointsAway comes before PointsHome, the reverse of the order of the other pairs. Only
		/// the declaration order differs; the payload keys are still the property names.
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public int PointsAway
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int PointsHome
		{
			get;
			set;
		}
	}
}
