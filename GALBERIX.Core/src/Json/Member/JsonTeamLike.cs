/*
 * Describes one befriended club as seen from TeamID, joining the link's own ID and date with the
 * liked club's name, league, ranking, manager and status flags. Like the other contracts here,
 * default values are left out when written.
 */
namespace GALBERIX.Core.Json.Member
{
	using System;
	using System.Runtime.Serialization;
	
	
	[DataContract()]
	public partial class JsonTeamLike: GALBERIX.Core.ServiceObject
	{
		
		[DataMember(EmitDefaultValue=false)]
		public System.Guid ID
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
		public System.Guid LikeTeamID
		{
			get;
			set;
		}
		
		/// <summary>
		/// Unlike the string dates on JsonTeam, this is a nullable DateTime. A null date is
		/// dropped, and the serializer produces the date text itself.
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public Nullable<System.DateTime> LikeDate
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public string LikeTeamManagerName
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int LikeTeamLeaguePosition
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public string LikeTeamLastActivity
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public string LikeTeamLogo
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public string LikeTeamName
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public string LikeTeamLeague
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public long LikeTeamRanking
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public System.Guid LikeTeamCountryID
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int LikeTeamUserLevel
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public bool LikeTeamHasPremium
		{
			get;
			set;
		}
		
		/// <summary>
		/// False is the default, so a link that is not accepted carries no LikeTeamAccepted key,
		/// and a reader gets false back.
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public bool LikeTeamAccepted
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public bool LikeTeamOnline
		{
			get;
			set;
		}
	}
}
