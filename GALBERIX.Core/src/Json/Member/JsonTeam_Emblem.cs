/*
 * Links one emblem to a club with an active flag. An inactive link is written with only its
 * EmblemID, since false is omitted.
 */
namespace GALBERIX.Core.Json.Member
{
	using System;
	using System.Runtime.Serialization;
	
	
	[DataContract()]
	public partial class JsonTeam_Emblem: GALBERIX.Core.ServiceObject
	{
		
		[DataMember(EmitDefaultValue=false)]
		public System.Guid EmblemID
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public bool IsActive
		{
			get;
			set;
		}
	}
}
