/*
 * Describes a training camp on offer: its name and text, a price, an optional coin cost and skill
 * values, and whether it is booked. BookingDate is a string.
 */
namespace GALBERIX.Core.Json.Member
{
	using System;
	using System.Runtime.Serialization;
	
	
	[DataContract()]
	public partial class JsonTrainingCamp: GALBERIX.Core.ServiceObject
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
		
		[DataMember(EmitDefaultValue=false)]
		public string Description
		{
			get;
			set;
		}
		
		/// <summary>
		/// Price is a plain long, so a price of 0 is dropped on write. Coins is nullable, so a coin
		/// cost of 0 is still written and only null is left out.
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public long Price
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public Nullable<long> Coins
		{
			get;
			set;
		}
		
		/// <summary>
		/// Mainskill and Subskill are nullable ints. A null is not written, and a 0 is written.
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public Nullable<int> Mainskill
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public Nullable<int> Subskill
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public bool IsBooked
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public string BookingDate
		{
			get;
			set;
		}
	}
}
