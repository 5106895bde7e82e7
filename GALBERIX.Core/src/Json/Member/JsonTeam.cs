/*
 * Carries one club's profile, season figures and purchase flags as exchanged with the game server,
 * as a partial data contract deriving from ServiceObject. Every member is marked
 * EmitDefaultValue=false, so a Guid.Empty, false, zero or null value is left out when the object
 * is written, and a reader that finds the key missing gets that same default back. Plain int, bool
 * and Guid members therefore cannot tell an absent value from 0, false or Guid.Empty. The Nullable
 * members can: a SeriesWins of 0 is written, and a null one is not.
 */
namespace GALBERIX.Core.Json.Member
{
	using System;
	using System.Runtime.Serialization;
	
	
	[DataContract()]
	public partial class JsonTeam: GALBERIX.Core.ServiceObject
	{
		
		/// <summary>
		/// A team whose ID is still Guid.Empty sends no ID key at all, so the receiving side sees
		/// the same thing as a request without an ID.
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public System.Guid ID
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public System.Guid CountryID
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
		
		/// <summary>
		/// No Name is given on DataMember, so the payload key is the property name exactly as
		/// spelled. Renaming this or any other member changes the key the server must match.
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public System.Guid LeagueHirachyID
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public string LeagueName
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public string LeagueNameOriginal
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
		public bool IsBot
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
		
		[DataMember(EmitDefaultValue=false)]
		public bool IsGTCupQualified
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public bool IsLeagueCupQualified
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int Mood
		{
			get;
			set;
		}
		
		/// <summary>
		/// Nullable keeps 0 apart from unknown. For example, SeriesWins = 0 is emitted as 0, while
		/// null is dropped and read back as null.
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public Nullable<int> SeriesWins
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public Nullable<int> SeriesLosses
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public string HighestWin
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public string HighestLoss
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public Nullable<long> Ranking
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public Nullable<long> MarketValue
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public string Logo
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public string Schema
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public Nullable<long> Fans
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public Nullable<long> Members
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public string StandardMatchSetup
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public bool PlayerPackagePurchased
		{
			get;
			set;
		}
		
		/// <summary>
		/// Dates on this class travel as strings and are not parsed here, so their format is
		/// whatever the server writes.
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public string LastScoutedNormalDate
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public string LastScoutedSpecialDate
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public System.Guid LastScoutedPlayerID
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public string LastFiredDate
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public bool TransfermarketPurchased
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public bool HasDiplom
		{
			get;
			set;
		}
		
		/// <summary>
		/// A value of 0 here is still written because only null is the default, unlike the plain
		/// int counters on this class.
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public Nullable<int> LastDiplomTaskSolved
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public bool HasFriendly
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int LadderMatches
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public string LadderMatchSetup
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public string Language
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public string FriendlyMatchSetup
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public bool HasPushSeasonPass
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int TeamFitness
		{
			get;
			set;
		}
		
		/// <summary>
		/// A decimal 0m is the default and is dropped on write, so a team with no form average
		/// sends no AvgForm key.
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public decimal AvgForm
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public int AvgAge
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public decimal AvgMarketValue
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public string MatchTrend
		{
			get;
			set;
		}
		
		/// <summary>
		/// When PurchasesAmount is 0 and PurchasesLTV is 0m, both are omitted, and they read back
		/// as zero.
		/// </summary>
		[DataMember(EmitDefaultValue=false)]
		public int PurchasesAmount
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public decimal PurchasesLTV
		{
			get;
			set;
		}
		
		[DataMember(EmitDefaultValue=false)]
		public string StarterPackageDate
		{
			get;
			set;
		}
	}
}
