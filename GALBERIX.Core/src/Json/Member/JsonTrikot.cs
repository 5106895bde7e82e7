/*
 * Describes a kit on offer with its name, order, cost, and a flag for the paid tier (IsProfi).
 * Visible controls whether the kit is shown in the list.
 */
namespace GALBERIX.Core.Json.Member
{
	using System;
	using System.Runtime.Serialization;
	
	
	[DataContract()]
	public partial class JsonTrikot: GALBERIX.Core.ServiceObject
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
		public bool IsProfi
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
		/// A cost of 0 is omitted when written and read back as 0.
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public int Costs
		{
			get;
			set;
		}
		
		/// <summary>
		/// A hidden kit omits this key, because false is the default.
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public bool Visible
		{
			get;
			set;
		}
	}
}
