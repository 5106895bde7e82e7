/*
 * Holds the app's cached server data (user, team, players, league, definitions, sponsor, bookings,
 * cup, stadium) in memory, along with helpers that format and interpret it. Most setters stamp a
 * last-update time from GetDate and, on pad devices only, push the new object to observers under a
 * fixed key. The matching NeedsUpdate getters report true until a fixed number of minutes has
 * passed since that stamp. GetDate is local time shifted by ServerDateOffset, which is recomputed
 * whenever JsonDate is assigned. Several kinds have a second "UI" slot that the IsXxxUIMe getters
 * compare with the own slot. JsonTeam must be set before player data arrives, because the
 * JsonPlayer setter builds its storage keys from the team ID.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using GALBERIX.Core.Json;
using GALBERIX.Core.Json.Member;
using Newtonsoft.Json;
using System.Globalization;
using JsonCup = GALBERIX.Core.Json.JsonCup;
using JsonPlayer = GALBERIX.Core.Json.JsonPlayer;
using JsonSponsor = GALBERIX.Core.Json.JsonSponsor;
using JsonStadium = GALBERIX.Core.Json.JsonStadium;
using JsonTeam = GALBERIX.Core.Json.JsonTeam;

namespace GALBERIX.Core
{
	/// <summary>
	/// One instance holds the cached state, except the team, which sits in a static field and is
	/// therefore shared by every instance.
	/// </summary>
	public class CoreHelperService : ICoreHelperService
	{
		/// <summary>
		/// These services are resolved once in the constructor; _deviceService.IsPad decides
		/// whether setters notify observers, and _storageService holds the persisted player
		/// snapshots.
		/// </summary>
		private IDeviceService _deviceService;
		private IStorageService _storageService;
		private INotificationsService _notificationsService;
		private IPopupService _popupService;

		/// <summary>
		/// The caches start as empty objects rather than null, so getters return a non-null value
		/// until a setter assigns null.
		/// </summary>
		private JsonDate _jsonDate = new JsonDate();
		private JsonUser _jsonUser = new JsonUser();
		private JsonUser _jsonUserUI = new JsonUser();
		private JsonSearchTransfermarket _transfermarketResult = new JsonSearchTransfermarket();
		private JsonPlayer _transfermarketBids = new JsonPlayer();
		private JsonPlayer _jsonPlayer = new JsonPlayer();
		private JsonPlayer _jsonPlayerUI = new JsonPlayer();
		private JsonTeam _jsonTeamUI = new JsonTeam();
		private JsonLeague _jsonLeague = new JsonLeague();
		private JsonLeague _jsonLeagueUI = new JsonLeague();
		private JsonDefinitions _jsonDefinitions = new JsonDefinitions();
		private JsonSponsor _jsonSponsor = new JsonSponsor();
		private JsonBookings _jsonBookings = new JsonBookings();
		private JsonCup _jsonCup = new JsonCup();
		private JsonStadium _jsonStadium = new JsonStadium();
		private JsonStadium _jsonStadiumUI = new JsonStadium();

		/// <summary>
		/// Stamps are taken in server time via GetDate. A null stamp means the data was never
		/// loaded, which makes the matching NeedsUpdate getter return true.
		/// </summary>
		private DateTime? _transfermarketFavouritesLastUpdate;
		private DateTime? _jsonUserLastUpdate;
		private DateTime? _jsonPlayerLastUpdate;
		private DateTime? _jsonTeamLastUpdate;
		private DateTime? _jsonTeamUILastUpdate;
		private DateTime? _jsonLeagueLastUpdate;
		private DateTime? _jsonLeagueUILastUpdate;
		private DateTime? _jsonDefinitionsLastUpdate;
		private DateTime? _jsonSponsorLastUpdate;
		private DateTime? _jsonBookingsLastUpdate;
		private DateTime? _jsonCupLastUpdate;
		private DateTime? _jsonStadiumLastUpdate;

		/// <summary>
		/// Copied from JsonUser each time a non-null user is assigned; it is not cleared when null
		/// is assigned.
		/// </summary>
		public string Token { get; private set; }
		public Action Restart { get; set; }
		public Action OnUpdateBudget { get; set; }

		public int CurrentTestGameStrength { get; set; }

		/// <summary>
		/// This must run after ComponentFactory.SetContainer, because Resolve calls the stored
		/// container directly.
		/// </summary>
		public CoreHelperService()
		{
			_deviceService = ComponentFactory.Resolve<IDeviceService>();
			_storageService = ComponentFactory.Resolve<IStorageService>();
			_notificationsService = ComponentFactory.Resolve<INotificationsService>();
			_popupService = ComponentFactory.Resolve<IPopupService>();
		}

		#region Credit Stuff

		/// <summary>
		/// Walks every building property of JsonStadium and looks up its value by both building ID
		/// and property ID. It returns true as soon as one value has a BuildEnd at or after the
		/// current server time. Both lists are expected to be non-null. Example: a BuildEnd one
		/// hour after GetDate gives true; a BuildEnd from yesterday leaves ret false and the loop
		/// goes on.
		/// </summary>
		public bool StadiumIsInBuildMode()
		{
			var ret = false;

			var buildingProperties = JsonStadium.StadiumBuildingProperties;
			var buildingPropertyValues = JsonStadium.StadiumBuildingPropertyValues;

			foreach (var buildingProperty in buildingProperties)
			{
				var propertyValue = buildingPropertyValues.FirstOrDefault(pv =>
					pv.StadiumBuildingID.Equals(buildingProperty.StadiumBuildingID) && pv.StadiumBuildingPropertyID.Equals(buildingProperty.ID));

				if (propertyValue != null)
				{
					if (!string.IsNullOrEmpty(propertyValue?.BuildEnd))
					{
						//build in process
						var buildEnd = ParseDate(propertyValue.BuildEnd);
						var date = GetDate();
						// ParseDate returns null for text it can't parse. A lifted comparison with
						// null gives false, so such an entry does not count as building.
						ret = (buildEnd >= date);
						if (ret) break;
					}
				}
			}

			return ret;
		}

		public Guid GetTeamId()
		{
			// JsonTeam's getter never returns null, so only a missing Team needs the Guid.Empty
			// fallback.
			if (JsonTeam?.Team == null)
			{
				return Guid.Empty;
			}

			return JsonTeam.Team.ID;
		}

		public string GetTeamName()
		{
			return JsonTeam?.Team?.Name ?? string.Empty;
		}

		#endregion Credit Stuff

		#region Server Date

		/// <summary>
		/// Reads value.Date, so assigning null throws here.
		/// </summary>
		public JsonDate JsonDate
		{
			get => _jsonDate;
			set
			{
				_jsonDate = value;
				// From this point on, GetDate and every NeedsUpdate check run on server time.
				ServerDateOffset = GetServerDateOffset(_jsonDate.Date);
			}
		}

		public JsonSettings JsonSettings { get; set; }

		/// <summary>
		/// Seconds to add to the local clock; it stays 0 until JsonDate is set. Example: server
		/// 10:05:00 and local 10:00:00 give 300.
		/// </summary>
		public double ServerDateOffset
		{
			get;
			set;
		}

		#endregion Server Date

		#region user

		public DateTime? TransfermarketFavouritesLastUpdate
		{
			get
			{
				return _transfermarketFavouritesLastUpdate;
			}

			set
			{
				_transfermarketFavouritesLastUpdate = value;
			}
		}

		/// <summary>
		/// This check uses a shorter 5-minute window. Example: last update at 12:00 server time
		/// reports true from 12:05 on.
		/// </summary>
		public bool TransfermarketFavouritesNeedsUpdate
		{
			get
			{
				if (!_transfermarketFavouritesLastUpdate.HasValue)
				{
					return true;
				}

				return (_transfermarketFavouritesLastUpdate.Value.AddMinutes(5) <= GetDate());
			}
		}

		public DateTime? JsonUserLastUpdate
		{
			get
			{
				return _jsonUserLastUpdate;
			}

			set
			{
				_jsonUserLastUpdate = value;
			}
		}

		/// <summary>
		/// Like most caches here, the user data expires 10 minutes after the last set.
		/// </summary>
		public bool JsonUserNeedsUpdate
		{
			get
			{
				if (!_jsonUserLastUpdate.HasValue)
				{
					return true;
				}

				return (_jsonUserLastUpdate.Value.AddMinutes(10) <= GetDate());
			}
		}

		/// <summary>
		/// Returns true when no own user is loaded; otherwise it compares the own user's ID with
		/// the one in the UI slot.
		/// </summary>
		public bool IsJsonUserUIMe
		{
			get
			{
				if (_jsonUser != null)
				{
					return (_jsonUser.ID.Equals(_jsonUserUI.ID));
				}
				return true;
			}
		}

		public JsonUser JsonUser
		{
			get
			{
				return _jsonUser;
			}
			set
			{
				// Assigning null stores null but leaves Token and the stamp unchanged and sends no
				// notification.
				_jsonUser = value;
				if (_jsonUser != null)
				{
					Token = _jsonUser.Token;
					_jsonUserLastUpdate = GetDate();
					if (_deviceService.IsPad)
					{
						_notificationsService.NotifyObservers(_jsonUser, "JsonUser");
					}
				}
			}
		}

		/// <summary>
		/// The UI slot has no stamp; it only stores the value and notifies on pad.
		/// </summary>
		public JsonUser JsonUserUI
		{
			get
			{
				return _jsonUserUI;
			}
			set
			{
				_jsonUserUI = value;
				if (_deviceService.IsPad)
				{
					_notificationsService.NotifyObservers(_jsonUserUI, "JsonUserUI");
				}
			}
		}

		/// <summary>
		/// Neither transfer market slot updates TransfermarketFavouritesLastUpdate; callers set
		/// that stamp themselves.
		/// </summary>
		public JsonSearchTransfermarket TransfermarketResult
		{
			get
			{
				return _transfermarketResult;
			}
			set
			{
				_transfermarketResult = value;

				if (_deviceService.IsPad)
				{
					_notificationsService.NotifyObservers(_transfermarketResult, "TransfermarketResult");
				}
			}
		}

		public JsonPlayer TransfermarketBids
		{
			get
			{
				return _transfermarketBids;
			}
			set
			{
				_transfermarketBids = value;
				if (_deviceService.IsPad)
				{
					_notificationsService.NotifyObservers(_transfermarketBids, "TransfermarketBids");
				}
			}
		}

		#endregion user

		#region player

		public DateTime? JsonPlayerLastUpdate
		{
			get
			{
				return _jsonPlayerLastUpdate;
			}

			set
			{
				_jsonPlayerLastUpdate = value;
			}
		}

		public bool JsonPlayerNeedsUpdate
		{
			get
			{
				if (!_jsonPlayerLastUpdate.HasValue)
				{
					return true;
				}

				return (_jsonPlayerLastUpdate.Value.AddMinutes(10) <= GetDate());
			}
		}

		/// <summary>
		/// Matches by the TeamID the player list belongs to, not by a player ID.
		/// </summary>
		public bool IsJsonPlayerUIMe
		{
			get
			{
				if (_jsonPlayer != null)
				{
					return (_jsonPlayer.TeamID.Equals(_jsonPlayerUI.TeamID));
				}
				return true;
			}
		}

		/// <summary>
		/// These are the previous and latest snapshots of the own player list. The JsonPlayer
		/// setter loads them from, and writes them to, storage keys of "BeforeStatePlayers" and
		/// "CurrentStatePlayers" plus the team ID.
		/// </summary>
		public List<JsonExtendedPlayer> BeforeStatePlayers { get; set; }
		public List<JsonExtendedPlayer> CurrentStatePlayers { get; set; }

		public JsonPlayer JsonPlayer
		{
			get
			{
				// This loads lazily from storage once the in-memory list is null and a team is
				// known; the stored text is decompressed and then deserialized.
				if (_jsonPlayer == null && JsonTeam != null && JsonTeam.Team != null)
				{
					var data = _storageService.GetValue("JsonPlayer" + JsonTeam.Team.ID.ToString());

					if (!string.IsNullOrEmpty(data))
					{
						_jsonPlayer = JsonConvert.DeserializeObject<JsonPlayer>(data.Decompress());
					}
				}

				return _jsonPlayer;
			}
			set
			{
				_jsonPlayer = value;
				// The stamp and the pad notification happen even when value is null.
				_jsonPlayerLastUpdate = GetDate();

				if (_deviceService.IsPad)
				{
					_notificationsService.NotifyObservers(_jsonPlayer, "JsonPlayer");
				}

				// The full list is persisted compressed under "JsonPlayer" plus the team ID. This
				// needs JsonTeam.Team to be set, since its ID forms each key.
				if (value != null && value.Players != null)
				{
					var json = JsonConvert.SerializeObject(value);
					_storageService.SetValue(json.Compress(), "JsonPlayer" + JsonTeam.Team.ID.ToString());
					_storageService.Synchronize();

					// On the first run for a team, both snapshot keys get the same compressed
					// list, so the first comparison finds no difference. Only BeforeStatePlayers
					// is set in memory on this path.
					if (string.IsNullOrEmpty(_storageService.GetValue("BeforeStatePlayers" + JsonTeam.Team.ID.ToString())))
					{
						// A new list is built over the same player objects, so the snapshot keeps
						// its own order and membership.
						BeforeStatePlayers = new List<JsonExtendedPlayer>(value.Players);
						var jsonBefore = JsonConvert.SerializeObject(BeforeStatePlayers);
						if (!string.IsNullOrEmpty(jsonBefore))
						{
							_storageService.SetValue(jsonBefore.Compress(),
								"BeforeStatePlayers" + JsonTeam.Team.ID.ToString());
							_storageService.SetValue(jsonBefore.Compress(),
								"CurrentStatePlayers" + JsonTeam.Team.ID.ToString());
							_storageService.Synchronize();
						}
					}
					else
					{
						// Only stored text starting with the "#cmp#" marker is decompressed and
						// parsed; any other text leaves the in-memory snapshot as it was.
						var jsonBefore = _storageService.GetValue("BeforeStatePlayers" + JsonTeam.Team.ID.ToString());
						if (!string.IsNullOrEmpty(jsonBefore) && jsonBefore.StartsWith("#cmp#"))
						{
							var jsonBeforeDec = jsonBefore.Decompress();
							BeforeStatePlayers =
								JsonConvert.DeserializeObject<List<JsonExtendedPlayer>>(jsonBeforeDec);
						}

						var jsonCurrent = _storageService.GetValue("CurrentStatePlayers" + JsonTeam.Team.ID.ToString());

						if (!string.IsNullOrEmpty(jsonCurrent) && jsonCurrent.StartsWith("#cmp#"))
						{
							var jsonCurrentDec = jsonCurrent.Decompress();
							CurrentStatePlayers =
								JsonConvert.DeserializeObject<List<JsonExtendedPlayer>>(jsonCurrentDec);
						}

						// When true, the snapshots roll forward: the old current becomes before,
						// and the incoming list becomes current.
						var write = false;

						// Each incoming player is matched by ID against the current snapshot. A
						// change in any of the sixteen listed values sets write and stops the
						// scan. Players missing from the snapshot are skipped, so an added player
						// alone does not trigger a write.
						if (!string.IsNullOrEmpty(jsonCurrent) && CurrentStatePlayers != null)
						{
							foreach (var player in value.Players)
							{
								var oldPlayer = CurrentStatePlayers.FirstOrDefault(p => p.ID.Equals(player.ID));

								if (oldPlayer != null)
								{
									if (oldPlayer.BallControl != player.BallControl ||
										oldPlayer.Cornerkick != player.Cornerkick ||
										oldPlayer.Defence != player.Defence ||
										oldPlayer.Duel != player.Duel ||
										oldPlayer.Experience != player.Experience ||
										oldPlayer.Flanks != player.Flanks ||
										oldPlayer.Form != player.Form ||
										oldPlayer.Freekick != player.Freekick ||
										oldPlayer.Header != player.Header ||
										oldPlayer.Keeper != player.Keeper ||
										oldPlayer.OneOnOne != player.OneOnOne ||
										oldPlayer.Passing != player.Passing ||
										oldPlayer.Penalty != player.Penalty ||
										oldPlayer.Playmaking != player.Playmaking ||
										oldPlayer.Shots != player.Shots ||
										oldPlayer.Speed != player.Speed)
									{
										write = true;
										break;
									}
								}
							}
						}
						else
						{
							// No stored current text, or text that didn't deserialize, always
							// forces a write.
							write = true;
						}

						if (write)
						{
							// Example: the snapshot holds Shots 40 and the incoming player has
							// Shots 42. The before key gets the old current text (with 40), and
							// the current key gets this new text (with 42).
							var jsonCurrentNew = JsonConvert.SerializeObject(value.Players);
							if (!string.IsNullOrEmpty(jsonCurrentNew))
							{
								jsonCurrentNew = jsonCurrentNew.Compress();
							}

							// If no current text existed, the new text is used for both keys, so
							// before equals current.
							if (string.IsNullOrEmpty(jsonCurrent))
							{
								jsonCurrent = jsonCurrentNew;
							}

							_storageService.SetValue(jsonCurrent,
								"BeforeStatePlayers" + JsonTeam.Team.ID.ToString());
							// The in-memory before list takes whatever CurrentStatePlayers held,
							// which is the list deserialized above if its marker was present.
							BeforeStatePlayers = CurrentStatePlayers;
							_storageService.SetValue(jsonCurrentNew,
								"CurrentStatePlayers" + JsonTeam.Team.ID.ToString());
							CurrentStatePlayers = value.Players;
							_storageService.Synchronize();
						}
					}
				}
				else if (JsonTeam != null && JsonTeam.Team != null)
				{
					// When null or a list without Players is assigned, the list stored for the
					// team is reloaded over it, so the cached copy comes back whenever storage has
					// one.
					var data = _storageService.GetValue("JsonPlayer" + JsonTeam.Team.ID.ToString());

					if (!string.IsNullOrEmpty(data))
					{
						_jsonPlayer = JsonConvert.DeserializeObject<JsonPlayer>(data.Decompress());
					}
				}
			}
		}

		public JsonPlayer JsonPlayerUI
		{
			get
			{
				return _jsonPlayerUI;
			}
			set
			{
				_jsonPlayerUI = value;
				if (_deviceService.IsPad)
				{
					_notificationsService.NotifyObservers(_jsonPlayerUI, "JsonPlayerUI");
				}
			}
		}

		#endregion player

		#region app

		public bool IsInitialAppLaunch { get; set; }

		#endregion app

		#region team

		/// <summary>
		/// Static, so every instance of this service reads and writes the same team.
		/// </summary>
		private static JsonTeam _jsonTeam = new JsonTeam();

		public DateTime? JsonTeamLastUpdate
		{
			get
			{
				return _jsonTeamLastUpdate;
			}

			set
			{
				_jsonTeamLastUpdate = value;
			}
		}

		public bool JsonTeamNeedsUpdate
		{
			get
			{
				if (!_jsonTeamLastUpdate.HasValue)
				{
					return true;
				}

				return (_jsonTeamLastUpdate.Value.AddMinutes(10) <= GetDate());
			}
		}

		/// <summary>
		/// Invoked only when the assigned value has a Team, and before the stamp is updated.
		/// </summary>
		public Action OnJsonTeamChanged { get; set; }

		public JsonTeam JsonTeam
		{
			get
			{
				// A null field yields a fresh empty JsonTeam, so callers never get null, though
				// Team may be null.
				return _jsonTeam ?? new JsonTeam();
			}
			set
			{
				_jsonTeam = value;

				// A null value, or one without Team, is stored but triggers no callback, no stamp
				// and no notification.
				if (_jsonTeam != null && _jsonTeam.Team != null)
				{
					OnJsonTeamChanged?.Invoke();
					_jsonTeamLastUpdate = GetDate();

					// The formation goes to one fixed key, "LadderMatchFormation", not a per-team
					// key.
					if (!string.IsNullOrEmpty(_jsonTeam.Team.LadderMatchSetup))
					{
						_storageService.SetValue(_jsonTeam.Team.LadderMatchSetup, "LadderMatchFormation");
						_storageService.Synchronize();
					}

					if (_deviceService.IsPad)
					{
						_notificationsService.NotifyObservers(_jsonTeam, "JsonTeam");
					}
				}
			}
		}

		public DateTime? SpecialOfferDate { get; set; }

		/// <summary>
		/// There is no public stamp property for the UI team; only its setter stamps it.
		/// </summary>
		public bool JsonTeamUINeedsUpdate
		{
			get
			{
				if (!_jsonTeamUILastUpdate.HasValue)
				{
					return true;
				}

				return (_jsonTeamUILastUpdate.Value.AddMinutes(10) <= GetDate());
			}
		}

		public JsonTeam JsonTeamUI
		{
			get
			{
				return _jsonTeamUI;
			}
			set
			{
				_jsonTeamUI = value;
				_jsonTeamUILastUpdate = GetDate();
				if (_deviceService.IsPad)
				{
					_notificationsService.NotifyObservers(_jsonTeamUI, "JsonTeamUI");
				}
			}
		}

		#endregion team

		#region league

		public DateTime? JsonLeagueLastUpdate
		{
			get
			{
				return _jsonLeagueLastUpdate;
			}

			set
			{
				_jsonLeagueLastUpdate = value;
			}
		}

		public bool JsonLeagueNeedsUpdate
		{
			get
			{
				if (!_jsonLeagueLastUpdate.HasValue)
				{
					return true;
				}

				return (_jsonLeagueLastUpdate.Value.AddMinutes(10) <= GetDate());
			}
		}

		public bool IsJsonLeagueUIMe
		{
			get
			{
				if (_jsonLeague != null)
				{
					// Returns true when no own league is loaded; otherwise it compares the TeamID
					// of both league slots.
					return _jsonLeague.TeamID.Equals(_jsonLeagueUI.TeamID);
				}
				return true;
			}
		}

		public JsonLeague JsonLeague
		{
			get
			{
				return _jsonLeague;
			}
			set
			{
				_jsonLeague = value;
				_jsonLeagueLastUpdate = GetDate();
				if (_deviceService.IsPad)
				{
					_notificationsService.NotifyObservers(_jsonLeague, "JsonLeague");
				}
			}
		}

		public bool JsonLeagueUINeedsUpdate
		{
			get
			{
				if (!_jsonLeagueUILastUpdate.HasValue)
				{
					return true;
				}

				return (_jsonLeagueUILastUpdate.Value.AddMinutes(10) <= GetDate());
			}
		}

		public JsonLeague JsonLeagueUI
		{
			get
			{
				return _jsonLeagueUI;
			}
			set
			{
				_jsonLeagueUI = value;
				_jsonLeagueUILastUpdate = GetDate();
				if (_deviceService.IsPad)
				{
					_notificationsService.NotifyObservers(_jsonLeagueUI, "JsonLeagueUI");
				}
			}
		}

		#endregion league

		#region definitions

		public bool JsonDefinitionsNeedsUpdate
		{
			get
			{
				if (!_jsonDefinitionsLastUpdate.HasValue)
				{
					return true;
				}

				// Definitions stay valid for 120 minutes, longer than any other cache here.
				return (_jsonDefinitionsLastUpdate.Value.AddMinutes(120) <= GetDate());
			}
		}

		public JsonDefinitions JsonDefinitions
		{
			get
			{
				return _jsonDefinitions;
			}
			set
			{
				_jsonDefinitions = value;
				_jsonDefinitionsLastUpdate = GetDate();
				if (_deviceService.IsPad)
				{
					_notificationsService.NotifyObservers(_jsonDefinitions, "JsonDefinitions");
				}
			}
		}

		#endregion definitions

		#region sponsor

		public DateTime? JsonSponsorLastUpdate
		{
			get
			{
				return _jsonSponsorLastUpdate;
			}

			set
			{
				_jsonSponsorLastUpdate = value;
			}
		}

		public bool JsonSponsorNeedsUpdate
		{
			get
			{
				if (!_jsonSponsorLastUpdate.HasValue)
				{
					return true;
				}

				return (_jsonSponsorLastUpdate.Value.AddMinutes(10) <= GetDate());
			}
		}

		public JsonSponsor JsonSponsor
		{
			get
			{
				return _jsonSponsor;
			}
			set
			{
				_jsonSponsor = value;
				_jsonSponsorLastUpdate = GetDate();
				if (_deviceService.IsPad)
				{
					_notificationsService.NotifyObservers(_jsonSponsor, "JsonSponsor");
				}
			}
		}

		#endregion sponsor

		#region bookings

		public DateTime? JsonBookingsLastUpdate
		{
			get
			{
				return _jsonBookingsLastUpdate;
			}

			set
			{
				_jsonBookingsLastUpdate = value;
			}
		}

		public bool JsonBookingsNeedsUpdate
		{
			get
			{
				if (!_jsonBookingsLastUpdate.HasValue)
				{
					return true;
				}

				return (_jsonBookingsLastUpdate.Value.AddMinutes(10) <= GetDate());
			}
		}

		public JsonBookings JsonBookings
		{
			get
			{
				return _jsonBookings;
			}
			set
			{
				_jsonBookings = value;
				_jsonBookingsLastUpdate = GetDate();
				if (_deviceService.IsPad)
				{
					_notificationsService.NotifyObservers(_jsonBookings, "JsonBookings");
				}
			}
		}

		#endregion bookings

		#region cup

		public DateTime? JsonCupLastUpdate
		{
			get
			{
				return _jsonCupLastUpdate;
			}

			set
			{
				_jsonCupLastUpdate = value;
			}
		}

		public bool JsonCupNeedsUpdate
		{
			get
			{
				if (!_jsonCupLastUpdate.HasValue)
				{
					return true;
				}

				return (_jsonCupLastUpdate.Value.AddMinutes(10) <= GetDate());
			}
		}

		public JsonCup JsonCup
		{
			get
			{
				return _jsonCup;
			}
			set
			{
				_jsonCup = value;
				_jsonCupLastUpdate = GetDate();
				if (_deviceService.IsPad)
				{
					_notificationsService.NotifyObservers(_jsonCup, "JsonCup");
				}
			}
		}

		#endregion cup

		public DateTime GetDate()
		{
			// Example: an offset of -90 makes GetDate run 90 seconds behind the local clock.
			return DateTime.Now.AddSeconds(ServerDateOffset);
		}

		/// <summary>
		/// Parses the server date against the fixed formats in the current culture. When none
		/// match, it falls back to a free invariant-culture parse. If that also fails, serverDate
		/// is DateTime.MinValue, and the offset becomes the large negative count of seconds back to
		/// year one.
		/// </summary>
		public double GetServerDateOffset(string date)
		{
			DateTime serverDate;

			string[] formats = new[] {
					"MM/dd/yyyy hh:mm tt","MM/d/yyyy hh:mm tt","M/dd/yyyy hh:mm tt","MM/dd/yy hh:mm tt","MM/d/yy hh:mm tt","M/dd/yy hh:mm tt",
					"mm/dd/yyyy hh:mm tt","mm/d/yyyy hh:mm tt","m/dd/yyyy hh:mm tt","m/dd/yy hh:mm tt","mm/d/yy hh:mm tt","m/dd/yy hh:mm tt",
					"MM/dd/yyyy hh:mm:ss tt","MM/d/yyyy hh:mm:ss tt","M/dd/yyyy hh:mm:ss tt","MM/dd/yy hh:mm:ss tt","MM/d/yy hh:mm:ss tt","M/dd/yy hh:mm:ss tt",
					"mm/dd/yyyy hh:mm:ss tt","mm/d/yyyy hh:mm:ss tt","m/dd/yyyy hh:mm:ss tt","mm/dd/yy hh:mm:ss tt","mm/d/yy hh:mm:ss tt","m/dd/yy hh:mm:ss tt",
					"dd.MM.yyyy","dd.MM.yyyy HH:mm:ss", "dd.MM.yyyy HH:mm", "dd/MM/yyyy HH:mm:ss"
					};

			try
			{
				// AssumeUniversal without AdjustToUniversal treats an unzoned string as UTC and
				// returns it converted to local time, so the next subtraction compares two local
				// times.
				serverDate = DateTime.ParseExact(date, formats, CultureInfo.CurrentCulture, DateTimeStyles.AssumeUniversal);
			}
			catch (Exception)
			{
				DateTime.TryParse(date, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out serverDate);
			}

			// The result is positive when the server is ahead of the device.
			var dateDiff = serverDate - DateTime.Now;

			return dateDiff.TotalSeconds;
		}

		/// <summary>
		/// ParseDate from given  date string
		/// </summary>
		/// <param name="date"></param>
		/// <returns></returns>
		public DateTime? ParseDate(String date)
		{
			// Same parsing with no daylight-saving correction.
			return ParseDate(date, false);
		}

		/// <summary>
		/// ParseDate from given  date string
		/// </summary>
		/// <param name="date"></param>
		/// <param name="ignoreDST"></param>
		/// <returns></returns>
		public DateTime? ParseDate(String date, bool ignoreDST)
		{
			// Null or empty input skips parsing and returns this local now, not server time,
			// rather than null.
			DateTime newDate = DateTime.Now;

			if (!string.IsNullOrEmpty(date))
			{
				string[] formats = new[] {
					"MM/dd/yyyy hh:mm tt","MM/d/yyyy hh:mm tt","M/dd/yyyy hh:mm tt","MM/dd/yy hh:mm tt","MM/d/yy hh:mm tt","M/dd/yy hh:mm tt",
					"mm/dd/yyyy hh:mm tt","mm/d/yyyy hh:mm tt","m/dd/yyyy hh:mm tt","m/dd/yy hh:mm tt","mm/d/yy hh:mm tt","m/dd/yy hh:mm tt",
					"MM/dd/yyyy hh:mm:ss tt","MM/d/yyyy hh:mm:ss tt","M/dd/yyyy hh:mm:ss tt","MM/dd/yy hh:mm:ss tt","MM/d/yy hh:mm:ss tt","M/dd/yy hh:mm:ss tt",
					"mm/dd/yyyy hh:mm:ss tt","mm/d/yyyy hh:mm:ss tt","m/dd/yyyy hh:mm:ss tt","mm/dd/yy hh:mm:ss tt","mm/d/yy hh:mm:ss tt","m/dd/yy hh:mm:ss tt",
					"dd.MM.yyyy","dd.MM.yyyy HH:mm:ss", "dd.MM.yyyy HH:mm", "dd/MM/yyyy HH:mm", "dd/MM/yyyy"
					};

				try
				{
					// The same formats as GetServerDateOffset, plus "dd/MM/yyyy HH:mm" and
					// "dd/MM/yyyy".
					newDate = DateTime.ParseExact(date, formats, CultureInfo.CurrentCulture, DateTimeStyles.AssumeUniversal);
				}
				catch (Exception)
				{
					DateTime.TryParse(date, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out newDate);
				}
			}

			// A failed TryParse leaves DateTime.MinValue, which is not later than the year-one
			// date, so failed input returns null.
			if (newDate > DateTime.Parse("01.01.0001"))
			{
				// Example: a result of 14:00 that falls in local daylight saving time becomes
				// 13:00 when ignoreDST is true.
				if (ignoreDST == true && newDate.IsDaylightSavingTime() == true)
				{
					newDate = newDate.AddHours(-1);
				}

				return newDate;
			}

			return null;
		}

		#region download

		/// <summary>
		/// Needs team.Team to be non-null. Example: logo "abc" gives "abc_normal.png"; no logo
		/// gives "wappen01_normal.png".
		/// </summary>
		public string GetWappenImageName(JsonTeam team)
		{
			var name = "wappen01";

			if (!string.IsNullOrEmpty(team.Team.Logo))
			{
				name = team.Team.Logo;
			}

			name += "_normal";

			return name + ".png";
		}

		public string GetWappenImageName(string logo, bool isPremium)
		{
			return GetWappenImageName(logo, isPremium, false);
		}

		/// <summary>
		/// isSmall appends after "_normal". Example: "abc" gives "abc_normal_small.png".
		/// </summary>
		public string GetWappenImageName(string logo, bool isPremium, bool isSmall)
		{
			var name = "wappen01";

			if (!string.IsNullOrEmpty(logo))
			{
				name = logo;
			}

			name += "_normal";

			if (isSmall)
				name += "_small";

			return name + ".png";
		}

		#endregion download

		#region formatting

		public bool DateContainsText(string date)
		{
			// Detects strings built by the relative branches of GetDateText by looking for the
			// translated Today, Tomorrow and Yesterday words; date must be non-null.
			return date.Contains("Misc#Today".Translate()) || date.Contains("Misc#Tomorrow".Translate()) || date.Contains("Misc#Yesterday".Translate());
		}

		public string GetDateText(DateTime? date, bool includeTime)
		{
			if (date.HasValue)
			{
				var text = date.Value.ToGTShortDateString();

				if (includeTime)
				{
					text = $"{text} {date.Value.ToGTShortTimeString()}";
				}

				return text;
			}

			return null;
		}

		/// <summary>
		/// Compares the calendar day with the server date from GetDate, not the local clock, to
		/// choose a relative word. Other dates fall back to "dd.MM.yy". Null input gives null.
		/// </summary>
		public string GetDateText(DateTime? date, bool includeTime, bool includeSeconds)
		{
			if (date.HasValue)
			{
				DateTimeFormatInfo format = CultureInfo.CurrentCulture.DateTimeFormat;
				var formatDayMonth = "dd.MM.yy";
				var formatTime = "HH:mm" + (includeSeconds ? ":ss" : string.Empty);

				//today
				if (date.Value.Date == GetDate().Date)
				{
					// Example: with includeTime and includeSeconds false, a date today at 18:30
					// gives the translated Today and At words followed by "18:30".
					return includeTime ? "Misc#Today".Translate() + " " + "Misc#At".Translate() + " " + date.Value.ToString(formatTime, format) : "Misc#Today".Translate();
				}

				//tomorrow
				if (date.Value.Date == GetDate().AddDays(1).Date)
				{
					return includeTime ? "Misc#Tomorrow".Translate() + " " + "Misc#At".Translate() + " " + date.Value.ToString(formatTime, format) : "Misc#Tomorrow".Translate();
				}

				//yesterday
				if (date.Value.Date == GetDate().AddDays(-1).Date)
				{
					return includeTime ? "Misc#Yesterday".Translate() + " " + "Misc#At".Translate() + " " + date.Value.ToString(formatTime, format) : "Misc#Yesterday".Translate();
				}

				return includeTime ? date.Value.ToString(formatDayMonth, format) + " " + date.Value.ToString(formatTime, format) : date.Value.ToString(formatDayMonth, format);
			}

			return null;
		}

		#endregion formatting

		#region my team

		public List<League> SortLeagueTable(List<JsonExtendedTeam_League> team_League)
		{
			// Each row adds up the home and away figures; the order comes from the supplied
			// Position, not from points.
			var league = new List<League>();

			team_League.ForEach(tl =>
			{
				league.Add(new League
				{
					TeamID = tl.TeamID,
					Position = tl.Position,
					TeamName = tl.TeamName,
					Matches = tl.MatchesHome + tl.MatchesAway,
					Wins = tl.WinsHome + tl.WinsAway,
					Draws = tl.DrawsHome + tl.DrawsAway,
					Losses = tl.LossesHome + tl.LossesAway,
					GoalsScored = tl.GoalsScoredHome + tl.GoalsScoredAway,
					GoalsAgainst = tl.GoalsAgainstHome + tl.GoalsAgainstAway,
					Points = tl.PointsHome + tl.PointsAway
				});
			});

			return league.OrderBy(l => l.Position).ToList();
		}

		public List<League> SortLeagueHomeTable(List<JsonExtendedTeam_League> team_League)
		{
			var league = new List<League>();

			// Uses only the home figures and PositionHome, and derives goal difference. Example:
			// 12 scored and 7 against give 5.
			for (var i = 0; i < team_League.Count; i++)
			{
				var l = new League
				{
					TeamID = team_League[i].TeamID,
					Position = team_League[i].PositionHome,
					TeamName = team_League[i].TeamName,
					Matches = team_League[i].MatchesHome,
					Wins = team_League[i].WinsHome,
					Draws = team_League[i].DrawsHome,
					Losses = team_League[i].LossesHome,
					GoalsScored = team_League[i].GoalsScoredHome,
					GoalsAgainst = team_League[i].GoalsAgainstHome,
					Points = team_League[i].PointsHome
				};
				l.GoalsDifference = l.GoalsScored - l.GoalsAgainst;
				league.Add(l);
			}

			return league.OrderBy(l => l.Position).ToList();
		}

		public List<League> SortLeagueAwayTable(List<JsonExtendedTeam_League> team_League)
		{
			var league = new List<League>();

			for (var i = 0; i < team_League.Count; i++)
			{
				// This is the away counterpart of the home table, ranked by PositionAway.
				var l = new League
				{
					TeamID = team_League[i].TeamID,
					Position = team_League[i].PositionAway,
					TeamName = team_League[i].TeamName,
					Matches = team_League[i].MatchesAway,
					Wins = team_League[i].WinsAway,
					Draws = team_League[i].DrawsAway,
					Losses = team_League[i].LossesAway,
					GoalsScored = team_League[i].GoalsScoredAway,
					GoalsAgainst = team_League[i].GoalsAgainstAway,
					Points = team_League[i].PointsAway
				};
				l.GoalsDifference = l.GoalsScored - l.GoalsAgainst;
				league.Add(l);
			}

			return league.OrderBy(l => l.Position).ToList();
		}

		#region player

		/// <summary>
		/// Bands are half-open, so ranking 200 maps to 1, not 0. Example: 250 gives 1 and 5000
		/// gives 9. Negative rankings match no band and also give 9.
		/// </summary>
		public int GetManagerRankIndex(decimal ranking)
		{
			//translation key
			int index;

			if (ranking >= 0 && ranking < 200)
			{
				index = 0;
			}
			else if (ranking >= 200 && ranking < 400)
			{
				index = 1;
			}
			else if (ranking >= 400 && ranking < 800)
			{
				index = 2;
			}
			else if (ranking >= 800 && ranking < 1200)
			{
				index = 3;
			}
			else if (ranking >= 1200 && ranking < 1600)
			{
				index = 4;
			}
			else if (ranking >= 1600 && ranking < 2400)
			{
				index = 5;
			}
			else if (ranking >= 2400 && ranking < 3200)
			{
				index = 6;
			}
			else if (ranking >= 3200 && ranking < 4000)
			{
				index = 7;
			}
			else if (ranking >= 4000 && ranking < 4800)
			{
				index = 8;
			}
			else
			{
				index = 9;
			}

			return index;
		}

		public string GetManagerRanking(decimal ranking, bool raw = false)
		{
			//translation key
			var vals = new[]
			{
				"Misc#ManagerRank#Layman",
				"Misc#ManagerRank#Trainee",
				"Misc#ManagerRank#Amateur",
				"Misc#ManagerRank#Competent",
				"Misc#ManagerRank#Experienced",
				"Misc#ManagerRank#Advanced",
				"Misc#ManagerRank#Professional",
				"Misc#ManagerRank#Champion",
				"Misc#ManagerRank#Elite",
				"Misc#ManagerRank#Master"
			};

			// The index already lies in 0..9, so the clamp leaves it unchanged. Example: ranking
			// 1300 gives index 4, the Experienced key.
			var index = GetManagerRankIndex(ranking).Clamp(0, vals.Length - 1);
			var val = vals[index];
			if (!raw)
			{
				return val.Translate();
			}

			// In raw mode the key is translated in the localization service's default locale
			// instead of the current one.
			var loc = ComponentFactory.Resolve<ILocalizationService>();

			return val.Translate(loc.DefaultLocale);
		}

		/// <summary>
		/// Bands are 20 wide. Example: 45 gives Pleased. Values of 80 or more, and negative values,
		/// fall through to Paradisiac.
		/// </summary>
		public string GetTeamMood(decimal mood)
		{
			if (mood >= 0 && mood < 20)
			{
				return "Misc#Mood#Angry".Translate();
			}

			if (mood >= 20 && mood < 40)
			{
				return "Misc#Mood#Stressed".Translate();
			}

			if (mood >= 40 && mood < 60)
			{
				return "Misc#Mood#Pleased".Translate();
			}

			if (mood >= 60 && mood < 80)
			{
				return "Misc#Mood#Happy".Translate();
			}

			return "Misc#Mood#Paradisiac".Translate();
		}

		public decimal GetPlayerStrengthByPositionID(JsonExtendedPlayer player, Guid positionID)
		{
			decimal playerStrength = 0;

			// Maps position IDs to strength properties
			var strengthMap = new Dictionary<Guid, decimal>
			{
				{ Guids.Position_Keeper, player.KeeperStrength },
				{ Guids.Position_KeeperBench, player.KeeperStrength },

				{ Guids.Position_DefenderCenter, player.DefenceCenterStrength },
				{ Guids.Position_DefenderBench, player.DefenceCenterStrength },

				{ Guids.Position_DefenderRight, player.DefenceFlankStrength },
				{ Guids.Position_DefenderLeft,  player.DefenceFlankStrength },

				{ Guids.Position_MidfielderCenter, player.MidCenterStrength },
				{ Guids.Position_MidfielderBench, player.MidCenterStrength },

				{ Guids.Position_MidfielderRight, player.MidFlankStrength },
				{ Guids.Position_MidfielderLeft, player.MidFlankStrength },

				{ Guids.Position_StrikerCenter, player.StrikerCenterStrength },
				{ Guids.Position_StrikerBench, player.StrikerCenterStrength },

				{ Guids.Position_StrikerRight, player.StrikerFlankStrength },
				{ Guids.Position_StrikerLeft, player.StrikerFlankStrength }
			};

			if (strengthMap.ContainsKey(positionID))
			{
				playerStrength = strengthMap[positionID];
			}

			return playerStrength;
		}

		public decimal GetMoodModifier()
		{
			decimal moodModifier;
			// The fallback is the modifier of the entry with the lowest Mood threshold, or 1 when
			// the list is missing or empty.
			var modifier = JsonDefinitions.MoodModifiers?.OrderByDescending(x => x.Mood)?.ToArray()?.LastOrDefault()?.Modifier ?? 1;
			var mood = JsonTeam?.Team?.Mood ?? 0;
			var moodModifiers = JsonDefinitions.MoodModifiers?.OrderByDescending(x => x.Mood)?.ToArray();
			if (moodModifiers != null)
			{
				// With thresholds sorted high to low, the first one not above the team mood wins.
				// Example: entries 0→0.8, 50→1.0 and 80→1.2 with mood 65 give 1.0. A mood of -5
				// matches none and gets the 0.8 fallback.
				moodModifier = moodModifiers.FirstOrDefault(x => x.Mood <= mood)?.Modifier ?? modifier;
			}
			else
			{
				moodModifier = modifier;
			}

			return moodModifier;
		}

		/// <summary>
		/// Defender - 1
		/// Midfielder - 2
		/// Keeper - 0
		/// Striker - 3
		/// </summary>
		/// <param name="player"></param>
		/// <returns></returns>
		public int GetFavouritePositionIndex(JsonExtendedPlayer player)
		{
			// Position codes 1, 2 and any code not listed stay at the defender index 1.
			var index = 1;

			switch (player.Position)
			{
				case 3:
				case 4:
					index = 2;
					break;

				case 0:
					index = 0;
					break;

				case 5:
				case 6:
					index = 3;
					break;
			}

			return index;
		}

		/// <summary>
		/// Defender - 1
		/// Midfielder - 2
		/// Keeper - 0
		/// Striker - 3
		/// </summary>
		/// <param name="position"></param>
		/// <returns></returns>
		public string GetFavouritePosition(int position)
		{
			// Uses the same code grouping as GetFavouritePositionIndex, so any unlisted code reads
			// as Defence.
			var favPosition = "Misc#Position#Defence".Translate();

			if (position == 3 || position == 4)
			{
				favPosition = "Misc#Position#Midfield".Translate();
			}

			if (position == 0)
			{
				favPosition = "Misc#Position#Keeper".Translate();
			}

			if (position == 5 || position == 6)
			{
				favPosition = "Misc#Position#Striker".Translate();
			}

			return favPosition;
		}

		private Skill GetPlayerMainSkill(JsonExtendedPlayer player)
		{
			// The main skill follows the position code; codes 5 and up, and any other unmatched
			// value, get Shots.
			switch (player.Position)
			{
				case 0: //TW
					return new Skill { IsMain = true, Name = "Skills#Keeper".Translate(), Value = player.Keeper };

				case 1: //DE
				case 2: //DM
					return new Skill { IsMain = true, Name = "Skills#Defence".Translate(), Value = player.Defence };

				case 3: //MM
				case 4: //MO
					return new Skill { IsMain = true, Name = "Skills#Playmaking".Translate(), Value = player.Playmaking };

				default: //ST
					return new Skill { IsMain = true, Name = "Skills#Shots".Translate(), Value = player.Shots };
			}
		}

		private List<Skill> GetPlayerBonusSkills(JsonExtendedPlayer player)
		{
			if (player.BonusSkills == null || player.BonusSkills.Count == 0)
			{
				return new List<Skill>();
			}

			// Each bonus Guid is mapped to a skill; unknown IDs return null and are filtered out,
			// and known ones are flagged as bonus.
			return player.BonusSkills.Select(x =>
			{
				var skill = GetSkillFromSkillID(x, player);
				if (skill != null)
				{
					skill.IsBonus = true;
				}

				return skill;
			}).Where(x => x != null).ToList();
		}

		private Skill GetSkillFromSkillID(Guid skillID, JsonExtendedPlayer player)
		{
			// Guid.ToString yields lowercase hex, so the string is upper-cased to match these
			// literals.
			switch (skillID.ToString().ToUpper())
			{
				case "CF820D5C-D30E-43D2-B600-0D517AF6E2FD":
					{
						return new Skill { Name = "Skills#Freekick".Translate(), Value = player.Freekick };
					}

				case "58AE4B0E-29FE-43D7-A205-24126D246270":
					{
						return new Skill { Name = "Skills#Header".Translate(), Value = player.Header };
					}

				case "EE4FF8F3-24EC-4B40-A541-2CD2767F3320":
					{
						return new Skill { Name = "Skills#Speed".Translate(), Value = player.Speed };
					}

				case "63C90A28-7B4E-4CC4-8BC0-57ACA3363AC6":
					{
						return new Skill { Name = "Skills#Penalty".Translate(), Value = player.Penalty };
					}

				case "2D55507A-7693-4A5C-B75F-8A47DC9A3345":
					{
						return new Skill { Name = "Skills#OneOnOne".Translate(), Value = player.OneOnOne };
					}

				case "FC655B22-90D4-48FE-9B58-9058751DC49C":
					{
						return new Skill { Name = "Skills#BallControl".Translate(), Value = player.BallControl };
					}

				case "662C0E00-36B8-4AF8-9E7F-9435FF67CA2A":
					{
						return new Skill { Name = "Skills#Cornerkick".Translate(), Value = player.Cornerkick };
					}

				case "A76A23A8-322D-49D6-ACFF-9CE24B99ABB5":
					{
						return new Skill { Name = "Skills#Shots".Translate(), Value = player.Shots };
					}

				case "EE3D2DBC-2E17-4ABB-8299-A42C23013E40":
					{
						return new Skill { Name = "Skills#Flanks".Translate(), Value = player.Flanks };
					}

				case "05C800CF-3742-4A8E-A5C9-A4EED717392C":
					{
						return new Skill { Name = "Skills#Passing".Translate(), Value = player.Passing };
					}

				case "04A42830-36C2-42FC-B466-AC9DCBA0F993":
					{
						return new Skill { Name = "Skills#Duel".Translate(), Value = player.Duel };
					}

				case "7CB4ACF4-8547-4CA8-B843-CFB1DA118121":
					{
						return new Skill { Name = "Skills#Keeper".Translate(), Value = player.Keeper };
					}

				case "7FC5F3A5-05C5-479A-ADE7-EDC48AD50F31":
					{
						return new Skill { Name = "Skills#Defence".Translate(), Value = player.Defence };
					}

				case "63411B00-1B6A-49BC-B803-F6C51942C9FA":
					{
						return new Skill { Name = "Skills#Playmaking".Translate(), Value = player.Playmaking };
					}

				default: // Unknown Skill
					{
						return null;
					}
			}
		}

		public List<Skill> GetPlayerSkills(JsonExtendedPlayer player)
		{
			var mainSkill = GetPlayerMainSkill(player);
			// Bonus skills are matched to the main skill by translated name, so a bonus equal to
			// the main skill is shown once, as main.
			var bonusSkills = GetPlayerBonusSkills(player).Where(x => x.Name != mainSkill.Name);
			var skills = new List<Skill>();
			skills.Add(mainSkill);
			skills.AddRange(bonusSkills);

			// Missing Skills
			var missingSkills = new List<Skill>
			{
				new Skill { Name = "Skills#Keeper".Translate(), Value = player.Keeper },
				new Skill { Name = "Skills#Defence".Translate(), Value = player.Defence },
				new Skill { Name = "Skills#Playmaking".Translate(), Value = player.Playmaking },
				new Skill { Name = "Skills#Shots".Translate(), Value = player.Shots },
				new Skill { Name = "Skills#Passing".Translate(), Value = player.Passing },
				new Skill { Name = "Skills#BallControl".Translate(), Value = player.BallControl },
				new Skill { Name = "Skills#Duel".Translate(), Value = player.Duel },
				new Skill { Name = "Skills#OneOnOne".Translate(), Value = player.OneOnOne },
				new Skill { Name = "Skills#Header".Translate(), Value = player.Header },
				new Skill { Name = "Skills#Speed".Translate(), Value = player.Speed },
				new Skill { Name = "Skills#Flanks".Translate(), Value = player.Flanks },
				new Skill { Name = "Skills#Cornerkick".Translate(), Value = player.Cornerkick },
				new Skill { Name = "Skills#Freekick".Translate(), Value = player.Freekick },
				new Skill { Name = "Skills#Penalty".Translate(), Value = player.Penalty },
			}.Where(x => !skills.Any(s => s.Name == x.Name));

			skills.AddRange(missingSkills);

			return skills;
		}

		public JsonExtendedPlayer CopyPlayer(JsonExtendedPlayer player)
		{
			// Only the properties listed here are carried over; any other member, such as
			// BonusSkills, keeps its default in the copy.
			return new JsonExtendedPlayer
			{
				Age = player.Age,
				AuctionID = player.AuctionID,
				BallControl = player.BallControl,
				Bid = player.Bid,
				BidTeamID = player.BidTeamID,
				BidTeamLogo = player.BidTeamLogo,
				BidTeamName = player.BidTeamName,
				CareerStart = player.CareerStart,
				ContractEnd = player.ContractEnd,
				ContractStart = player.ContractStart,
				Cornerkick = player.Cornerkick,
				CountryID = player.CountryID,
				CustomName = player.CustomName,
				Defence = player.Defence,
				Duel = player.Duel,
				EndDate = player.EndDate,
				ErrorMessage = player.ErrorMessage,
				Experience = player.Experience,
				Flanks = player.Flanks,
				Form = player.Form,
				Freekick = player.Freekick,
				GoalsScoredThisSeason = player.GoalsScoredThisSeason,
				GoalsScoredTotal = player.GoalsScoredTotal,
				GoalsScoredTotalThisTeam = player.GoalsScoredTotalThisTeam,
				HasRedCard = player.HasRedCard,
				HasUpgrade = player.HasUpgrade,
				HattricksThisSeason = player.HattricksThisSeason,
				HattricksTotal = player.HattricksTotal,
				HattricksTotalThisTeam = player.HattricksTotalThisTeam,
				Header = player.Header,
				ID = player.ID,
				Injured = player.Injured,
				InjuredDate = player.InjuredDate,
				IsActive = player.IsActive,
				IsForSale = player.IsForSale,
				Keeper = player.Keeper,
				Locale = player.Locale,
				MarketValue = player.MarketValue,
				MatchesThisSeason = player.MatchesThisSeason,
				MatchesTotal = player.MatchesTotal,
				MatchesTotalThisTeam = player.MatchesTotalThisTeam,
				Mood = player.Mood,
				Name = player.Name,
				Offer = player.Offer,
				OfferTeamID = player.OfferTeamID,
				OfferTeamName = player.OfferTeamName,
				OfferTeamTrikot = player.OfferTeamTrikot,
				OneOnOne = player.OneOnOne,
				Passing = player.Passing,
				Penalty = player.Penalty,
				PlayerHistory = player.PlayerHistory,
				Playmaking = player.Playmaking,
				RedCardsThisSeason = player.RedCardsThisSeason,
				RedCardsTotal = player.RedCardsTotal,
				RedCardsTotalThisTeam = player.RedCardsTotalThisTeam,
				Salary = player.Salary,
				ShirtNr = player.ShirtNr,
				Shots = player.Shots,
				Signature = player.Signature,
				SkinBody = player.SkinBody,
				SkinGloves = player.SkinGloves,
				SkinHead = player.SkinHead,
				SkinShoes = player.SkinShoes,
				SpecialSkill = player.SpecialSkill,
				Speed = player.Speed,
				Talent = player.Talent,
				TeamID = player.TeamID,
				Token = player.Token,
				TransfermarktListed = player.TransfermarktListed,
				YellowCards = player.YellowCards,
				YellowCardsThisSeason = player.YellowCardsThisSeason,
				YellowCardsTotal = player.YellowCardsTotal,
				YellowCardsTotalThisTeam = player.YellowCardsTotalThisTeam,
				KeeperStrength = player.KeeperStrength,
				DefenceCenterStrength = player.DefenceCenterStrength,
				DefenceFlankStrength = player.DefenceFlankStrength,
				MidCenterStrength = player.MidCenterStrength,
				MidFlankStrength = player.MidFlankStrength,
				StrikerCenterStrength = player.StrikerCenterStrength,
				StrikerFlankStrength = player.StrikerFlankStrength,
				Position = player.Position,
				MaxUpgradeStrength = player.MaxUpgradeStrength,
				Strength = player.Strength
				};
			}

		#endregion player

		#region trikot

		public string GetHomeTrikot(Guid teamID)
		{
			var name = "trikot0";
			var teamTrikots = new List<JsonTeam_Trikot>();

			// The own team ID reads the own kits; any other ID is served from JsonTeamUI,
			// whichever team that holds. JsonTeam.Team must be set for this comparison.
			if (teamID == JsonTeam.Team.ID)
			{
				teamTrikots = JsonTeam.Trikots;
			}
			else if (JsonTeamUI != null)
			{
				teamTrikots = JsonTeamUI.Trikots;
			}

			if (teamTrikots != null)
			{
				// The kit marked as home is looked up in the definitions by TrikotID. If no kit
				// entry, home kit or definition is found, the name stays "trikot0".
				var homeTrikot = teamTrikots.FirstOrDefault(t => t.IsHome.Equals(true));

				if (homeTrikot != null)
				{
					var trikot = JsonDefinitions.Trikots.FirstOrDefault(t => t.ID.Equals(homeTrikot.TrikotID));

					if (trikot != null)
					{
						name = trikot.Name;
					}
				}
			}

			return name;
		}

		public string GetAwayTrikot(Guid teamID)
		{
			var name = "trikot0";
			var teamTrikots = new List<JsonTeam_Trikot>();

			if (teamID == JsonTeam.Team.ID)
			{
				teamTrikots = JsonTeam.Trikots;
			}
			else if (JsonTeamUI != null)
			{
				teamTrikots = JsonTeamUI.Trikots;
			}

			if (teamTrikots != null)
			{
				// This is the same lookup as GetHomeTrikot, but for the kit flagged IsAway.
				var awayTrikot = teamTrikots.FirstOrDefault(t => t.IsAway.Equals(true));

				if (awayTrikot != null)
				{
					var trikot = JsonDefinitions.Trikots.FirstOrDefault(t => t.ID.Equals(awayTrikot.TrikotID));

					if (trikot != null)
					{
						name = trikot.Name;
					}
				}
			}

			return name;
		}

		#endregion trikot

		#region cup

		public string GetCupRoundText(Json.Member.JsonCup cup)
		{
			string ret = null;

			// The switch works on rounds remaining after the current one. Example: MaxRounds 8 and
			// CurrentRound 5 give 3, which is last sixteen. Any difference outside 0..7 returns
			// null.
			switch (cup.MaxRounds - cup.CurrentRound)
			{
				case 7:
					ret = "Cup#Last256".Translate();
					break;

				case 6:
					ret = "Cup#Last128".Translate();
					break;

				case 5:
					ret = "Cup#Last64".Translate();
					break;

				case 4:
					ret = "Cup#Last32".Translate();
					break;

				case 3:
					ret = "Cup#Last16".Translate();
					break;

				case 2:
					ret = "Cup#Last8".Translate();
					break;

				case 1:
					ret = "Cup#SemiFinale".Translate();
					break;

				case 0:
					ret = "Cup#Finale".Translate();
					break;
			}

			return ret;
		}

		#endregion cup

		#endregion my team

		#region Stadium

		public DateTime? JsonStadiumLastUpdate
		{
			get
			{
				return _jsonStadiumLastUpdate;
			}

			set
			{
				_jsonStadiumLastUpdate = value;
			}
		}

		public bool JsonStadiumNeedsUpdate
		{
			get
			{
				if (!_jsonStadiumLastUpdate.HasValue)
				{
					return true;
				}

				return (_jsonStadiumLastUpdate.Value.AddMinutes(10) <= GetDate());
			}
		}

		public bool IsJsonStadiumUIMe
		{
			get
			{
				// Returns true while the own stadium has no Stadium; otherwise it compares the
				// stadium IDs of both slots.
				if (_jsonStadium.Stadium != null)
				{
					return _jsonStadium.Stadium.ID.Equals(_jsonStadiumUI.Stadium.ID);
				}
				return true;
			}
		}

		public JsonStadium JsonStadium
		{
			get
			{
				return _jsonStadium;
			}
			set
			{
				_jsonStadium = value;
				// The UI slot is pointed at the same object and notified first, before the stamp
				// and the "JsonStadium" notification.
				JsonStadiumUI = _jsonStadium;
				_jsonStadiumLastUpdate = GetDate();
				if (_deviceService.IsPad)
				{
					_notificationsService.NotifyObservers(_jsonStadium, "JsonStadium");
				}
			}
		}

		public JsonStadium JsonStadiumUI
		{
			get
			{
				return _jsonStadiumUI;
			}
			set
			{
				_jsonStadiumUI = value;
				if (_deviceService.IsPad)
				{
					_notificationsService.NotifyObservers(_jsonStadiumUI, "JsonStadiumUI");
				}
			}
		}

		/// <summary>
		/// Adds up CurrentValue for the three fixed building property IDs. Each value is matched by
		/// property ID only, and the first match is taken. Example: 3000, 2000 and 1500 give 6500.
		/// isMe false reads the UI stadium, and a missing stadium or property list gives 0.
		/// </summary>
		public decimal GetStadiumSize(bool isMe)
		{
			var stadium = JsonStadium;

			if (!isMe)
			{
				stadium = JsonStadiumUI;
			}

			if (stadium != null && stadium.StadiumBuildingProperties != null)
			{
				var parts = stadium.StadiumBuildingProperties.Where(s => s.ID.Equals(System.Guid.Parse("6841898a-1a0a-4b66-90e4-f52cf4720fb8"))
					|| s.ID.Equals(System.Guid.Parse("8bfa436e-5080-4732-82bf-9279794e8bb7"))
						|| s.ID.Equals(System.Guid.Parse("6ad08b4e-c787-4ff3-8517-c67dfdb27bcd")));

				decimal ret = 0;

				if (stadium.StadiumBuildingPropertyValues != null)
				{
					foreach (var property in parts)
					{
						var spv = stadium.StadiumBuildingPropertyValues.FirstOrDefault(s => s.StadiumBuildingPropertyID.Equals(property.ID));

						if (spv != null)
						{
							ret = ret + spv.CurrentValue;
						}
					}
				}

				return ret;
			}

			return 0;
		}

		public int GetStadiumLevelID()
		{
			return GetStadiumLevelID(true);
		}

		public int GetStadiumLevelID(bool isMe)
		{
			var size = GetStadiumSize(isMe);

			// Convert.ToInt32 rounds the decimal size to the nearest whole number, with ties going
			// to the even one, before banding.
			return GetStadiumLevelIDBySize(Convert.ToInt32(size));
		}

		/// <summary>
		/// Upper bounds are inclusive. Example: 6500 gives 2 and exactly 15000 also gives 2;
		/// anything above 50000 gives 5.
		/// </summary>
		public int GetStadiumLevelIDBySize(int stadiumSize)
		{
			if (stadiumSize <= 5000)
			{
				return 1;
			}

			if (stadiumSize > 5000 && stadiumSize <= 15000)
			{
				return 2;
			}

			if (stadiumSize > 15000 && stadiumSize <= 30000)
			{
				return 3;
			}

			if (stadiumSize > 30000 && stadiumSize <= 50000)
			{
				return 4;
			}

			// if bigger then 50000
			return 5;
		}

		/// <summary>
		/// This is a finer eleven-step scale on the unrounded decimal size. Example: 6500 gives 2
		/// here too, 95000 gives 10, and anything above 125000 gives 11.
		/// </summary>
		public int GetStadiumLevelID2(bool isMe)
		{
			var size = GetStadiumSize(isMe);

			if (size <= 5000)
			{
				return 1;
			}

			if (size > 5000 && size <= 10000)
			{
				return 2;
			}

			if (size > 10000 && size <= 20000)
			{
				return 3;
			}

			if (size > 20000 && size <= 30000)
			{
				return 4;
			}

			if (size > 30000 && size <= 40000)
			{
				return 5;
			}

			if (size > 40000 && size <= 50000)
			{
				return 6;
			}

			if (size > 50000 && size <= 60000)
			{
				return 7;
			}

			if (size > 60000 && size <= 70000)
			{
				return 8;
			}

			if (size > 70000 && size <= 90000)
			{
				return 9;
			}

			if (size > 90000 && size <= 125000)
			{
				return 10;
			}

			return 11;
		}

		#endregion Stadium
	}
}
