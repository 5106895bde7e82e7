/*
 * Ties a kit to a club with separate home and away flags. The class does not itself keep the two
 * flags exclusive, and a false flag is omitted on write.
 */
namespace GALBERIX.Core.Json.Member
{
	using System;
	using System.Runtime.Serialization;
	
	
	[DataContract()]
	public partial class JsonTeam_Trikot: GALBERIX.Core.ServiceObject
	{
		
		[DataMember(EmitDefaultValue=false)]
		public System.Guid TrikotID
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public bool IsHome
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public bool IsAway
		{
			get;
			set;
		}
	}
}
