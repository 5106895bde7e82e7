/*
 * Wraps a JsonExtendedPlayer offered to the club with a position value and a TakePlayer flag. When
 * Player is null it is left out of the payload.
 */
namespace GALBERIX.Core.Json.Member
{
	using System.Runtime.Serialization;
	
	
	public partial class JsonYouthPlayer: GALBERIX.Core.ServiceObject
	{
		
		[DataMember(EmitDefaultValue=false)]
		public int Position
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public bool TakePlayer
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public GALBERIX.Core.Json.Member.JsonExtendedPlayer Player
		{
			get;
			set;
		}
	}
}
