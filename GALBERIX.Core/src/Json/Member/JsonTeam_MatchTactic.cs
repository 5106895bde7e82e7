/*
 * Pairs a match tactic ID with an int value for a club. A value of 0 is omitted on write and read
 * back as 0.
 */
namespace GALBERIX.Core.Json.Member
{
	using System;
	using System.Runtime.Serialization;
	
	
	[DataContract()]
	public partial class JsonTeam_MatchTactic: GALBERIX.Core.ServiceObject
	{
		
		[DataMember(EmitDefaultValue=false)]
		public System.Guid MatchTacticID
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int Value
		{
			get;
			set;
		}
	}
}
