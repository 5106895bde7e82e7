/*
 * Records one camp booking that links a club (TeamID) to a camp (TrainingCampID) on a date given
 * as a string. IsBuyingWithCoins marks how it is paid.
 */
namespace GALBERIX.Core.Json.Member
{
	using System;
	using System.Runtime.Serialization;
	
	
	[DataContract()]
	public partial class JsonTeam_TrainingCamp: GALBERIX.Core.ServiceObject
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
		public System.Guid TrainingCampID
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public string Date
		{
			get;
			set;
		}
		
		/// <summary>
		/// A booking with this flag false is written without the key and reads back as false.
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public bool IsBuyingWithCoins
		{
			get;
			set;
		}
	}
}
