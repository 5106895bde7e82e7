/*
 * Drives the stadium screen from a fixed catalog of Building map entries keyed by Id, where
 * Guid.Empty is the stadium itself; each Update fills the catalog from the server response. The
 * three stand records are folded into the stadium entry's level, cap and build state, and every
 * other record with a catalog entry updates its own Building. The build end date feeds the
 * TimerViewModel base, whose refresh callback drives BuildProgress and starts a fresh Update when
 * the timer finishes. Context menu actions rename the stadium, renew the grass and open
 * statistics. Tapping a building opens a popup, and a Done result triggers a reload.
 */
namespace GALBERIX.Core
{
	using System;
using System.Collections.Generic;
	using System.Linq;
	using System.Threading.Tasks;
	using System.Windows.Input;

	public class StadiumViewModel : TimerViewModel
	{

		/// <summary>
		/// Lookup over the same Building objects held in Buildings, so writes made through it
		/// change the items the view shows; InitBuildings builds it once.
		/// </summary>
		private Dictionary<Guid, Building> _buildingsCatalog;

		private List<Building> _buildings;
		private Building _selectedBuilding;
		private decimal _buildProgress;
		private bool _isBuildInProgress;
		private string _constructedBuildingName;

		private readonly INewStadiumService _stadiumService;
		private readonly INavigationService _navigationService;
		private readonly IPopupService _popupService;

		/// <summary>
		/// Total seconds of the current construction, used as the denominator for BuildProgress.
		/// Zero means there is nothing to measure, and OnTimerRefresh then shows 100.
		/// </summary>
		private double _totalBuildSeconds;

		/// <summary>
		/// Last server response. It stays null until the first Update completes, which is why
		/// RenewGrass and ChangeName return early on null.
		/// </summary>
		private StadiumResponse _stadium;

		public List<Building> Buildings { get => _buildings; set => Set(ref _buildings, value); }
		public Building SelectedBuilding { get => _selectedBuilding; set => Set(ref _selectedBuilding, value); }
		public decimal BuildProgress { get => _buildProgress; set => Set(ref _buildProgress, value); }
		public bool IsBuildInProgress { get => _isBuildInProgress; set => Set(ref _isBuildInProgress, value); }

		public string ConstructedBuildingName { get => _constructedBuildingName; set => Set(ref _constructedBuildingName, value); }

		public ICommand SelectBuildingCommand { get; }
		public ICommand SelectedInProgressBuildingCommand { get; }

		public StadiumViewModel(INewStadiumService stadiumService,
			INavigationService navigationService,
			IPopupService popupService)
		{
			_stadiumService = stadiumService;
			_navigationService = navigationService;
			_popupService = popupService;

			// Must run before the Guid.Empty lookup below, which reads the catalog this call
			// builds.
			InitBuildings();

			SelectBuildingCommand = new AsyncCommand<Building>(SelectBuilding);
			SelectedInProgressBuildingCommand = new AsyncCommand(SelectInProgressBuilding);

			SelectedBuilding = _buildingsCatalog[Guid.Empty];

			// Registers the Stadium screen's context menu: its image plus entries for renaming,
			// renewing the grass and opening statistics.
			ShellViewModel.SetContextMenuImage(ScreenIdentifier.Stadium, 0, "menu_stadium");
			ShellViewModel.AddContextMenuItem(ScreenIdentifier.Stadium, 0, "StadiumRenameTitle".Translate(), new AsyncCommand(ChangeName));
			ShellViewModel.AddContextMenuItem(ScreenIdentifier.Stadium, 0, "StadiumRenewGrass".Translate(), new AsyncCommand(RenewGrass));
			ShellViewModel.AddContextMenuItem(ScreenIdentifier.Stadium, 0, "Statistics".Translate(), new Command(OpenStatistics));
		}

		/// <summary>
		/// Opens the grass popup, seeded with the stadium entry's image and the current quality and
		/// price. Afterwards the popup's Quality is copied back, whatever result the popup
		/// returned.
		/// </summary>
		private async Task RenewGrass()
		{
			if (_stadium == null)
			{
				return;
			}

			var grass = new RenewGrassPopupViewModel
			{
				ImageName = _buildingsCatalog[Guid.Empty].CurrentImageName,
				Quality = _stadium.GrassQuality,
				Price = _stadium.RenewGrassCost,
			};

			await _popupService.ShowPopupAsync(grass);

			// Truncates to int. At exactly 100 the renew cost is cleared locally, so the next
			// popup is seeded with a price of zero.
			_stadium.GrassQuality = (int)grass.Quality;

			if (_stadium.GrassQuality == 100)
			{
				_stadium.RenewGrassCost = 0;
			}
		}

		/// <summary>
		/// Rename flow with three gates in order. The entry popup must end with Done, then
		/// ResourceService.SpentGTStars must return true for the entry's price, and only then is
		/// the server asked to rename.
		/// </summary>
		private async Task ChangeName()
		{
			if (_stadium == null)
			{
				return;
			}

			var entry = new EntryPopupViewModel
			{
				Title = "StadiumRenameTitle".Translate(),
				Message = "StadiumRenameMessage".Translate(),
				ConfirmButtonTitle = "Change".Translate(),
				IsButtonPremium = true,
				PriceValue = _stadium.ChangeNameCost,
			};

			var res = await _popupService.ShowPopupAsync(entry);

			if (res != PopupResult.Done)
			{
				return;
			}

			// The confirmation text is formatted with the entered name and the price.
			if (!await ResourceService.SpentGTStars
				(entry.PriceValue,
				"StadiumRenameTitle".Translate(),
				string.Format("StadiumRenameQuestion".Translate(), entry.EnteredText, entry.PriceValue),
				Character.Coach))
			{
				return;
			}

			var result = await _stadiumService.RenameStadium(entry.EnteredText);

			// On OK only the cached response gets the new name. Any other status refreshes
			// resources through ResourceService.UpdateAsync and leaves the name as it was.
			if (result.Status == ResponseStatus.OK)
			{
				_stadium.Name = entry.EnteredText;
			}
			else
			{
				await ResourceService.UpdateAsync();
			}
		}

		/// <summary>
		/// Calls StopTimer before awaiting the fetch. UpdateStadium then rebuilds all building
		/// state from the new response and sets a new end date.
		/// </summary>
		public async override Task Update()
		{
			Title = "Stadium".Translate();

			StopTimer();

			_stadium = await _stadiumService.GetStadium();

			UpdateStadium();
		}

		/// <summary>
		/// Resets the stadium entry and rebuilds it from the stand records on every call, so
		/// repeated Updates never double-count. Example: stands with CurrentValue 20000, 15000 and
		/// 5000 give Level 40000, and their MaxValue figures are summed the same way into
		/// CurrentMaxLevel.
		/// </summary>
		private void UpdateStadium()
		{
			_buildingsCatalog.TryGetValue(Guid.Empty, out var stadum);

			// new DateTime() is DateTime.MinValue, so when nothing is under construction
			// IsBuildInProgress below ends up false.
			var endDate = new DateTime();
			_totalBuildSeconds = 0;

			// The stadium entry always exists because InitBuildings adds Guid.Empty, and its
			// Subproperties list is created there.
			stadum.Subproperties.Clear();
			stadum.Level = 0;
			stadum.CurrentMaxLevel = 0;
			stadum.MaxLevel = 130000;
			stadum.IsUnderConstruction = false;

			foreach (var building in _stadium.Buildings)
			{
				if (building.Id == Guids.Building_StadiumStands ||
					building.Id == Guids.Building_StadiumSeats ||
					building.Id == Guids.Building_StadiumVips)
				{
					stadum.Subproperties.Add(building);
					stadum.Level += building.CurrentValue;
					stadum.CurrentMaxLevel += building.MaxValue;
					stadum.IsUnderConstruction |= building.IsUnderConstruction;

					// Among the stands, the latest end date wins and build seconds are summed; for
					// example, two stands of 600 and 900 seconds give 1500.
					if (building.IsUnderConstruction) // update for stadium only
					{
						if (endDate < building.BuildEndValue)
						{
							endDate = building.BuildEndValue;
						}
					
						_totalBuildSeconds += building.TotalBuildSeconds;
					}
					
				}
				else if (_buildingsCatalog.TryGetValue(building.Id, out var st))
				{
					// Each other building in the catalog copies its server state; records whose Id
					// has no catalog entry are ignored.
					st.Data = building;
					st.Level = building.CurrentValue;
					st.IsUnderConstruction = building.IsUnderConstruction;
					st.MaxLevel = building.MaxValue;
					st.CurrentMaxLevel = building.MaxValue;
					st.HasWarning = building.HasWarning;

					// For these buildings the end date, seconds and name are assigned rather than
					// combined, so a later record in the response replaces earlier values.
					if (building.IsUnderConstruction)
					{
						endDate = building.BuildEndValue;
						_totalBuildSeconds = building.TotalBuildSeconds;
						ConstructedBuildingName = building.Name;
					}
				}
			}

			// When the stadium is being built, its name replaces any building name set in the
			// loop.
			if (stadum.IsUnderConstruction)
			{
				ConstructedBuildingName = _stadium.Name;
			}

			// A fresh list holding the same mutated Building objects gives the Buildings setter a
			// new reference, so views bound to it can re-read the changed items.
			Buildings = Buildings.ToList();

			// Hands the end date to the TimerViewModel base, whose refresh calls come back through
			// OnTimerRefresh.
			SetEndDate(endDate);

			// The comparison is against UtcNow, so the end dates are treated as UTC values.
			IsBuildInProgress = endDate > DateTime.UtcNow;

			// Notification state is updated on every pass, including with DateTime.MinValue when
			// nothing is being built.
			NotificationHelper.Instance.UpdateStadium(ConstructedBuildingName, endDate);
		}

		/// <summary>
		/// Progress is the elapsed share of _totalBuildSeconds as a percentage: with 3600 seconds
		/// in total and 900 left it is (3600 - 900) / 3600 * 100 = 75. Math.Max keeps it at 0 when
		/// more time is left than the total.
		/// </summary>
		protected override void OnTimerRefresh(TimeSpan timeLeft, bool isFinished)
		{
			IsBuildInProgress = !isFinished;

			if (_totalBuildSeconds > 0)
			{
				BuildProgress = (decimal)Math.Max(0, (_totalBuildSeconds - timeLeft.TotalSeconds) / _totalBuildSeconds * 100);
			}
			else
			{
				BuildProgress = 100;
			}

			// When the countdown ends, the screen reloads through FireAndForgetSafeAsync, which
			// does not need to be awaited, because this callback is synchronous.
			if (isFinished)
			{
				Update().FireAndForgetSafeAsync();
			}
		}

		private void OpenStatistics()
		{
			_navigationService.NavigateTo(ScreenIdentifier.Stadium_Statistics);
		}

		/// <summary>
		/// Buildings lists the stadium entry first, so when the stadium is under construction it is
		/// chosen over any other building.
		/// </summary>
		private async Task SelectInProgressBuilding()
		{
			var sel = Buildings.FirstOrDefault(x => x.IsUnderConstruction);

			if (sel == null)
			{
				return;
			}

			await SelectBuilding(sel);
		}

		/// <summary>
		/// Marks the building as selected and waits 100 ms. It then opens the stadium popup for the
		/// Guid.Empty entry, or the building popup for any other entry; both popups receive
		/// IsBuildInProgress and the speedup cost.
		/// </summary>
		private async Task SelectBuilding(Building building)
		{
			SelectedBuilding = building;

			await Task.Delay(100);
			
			var popupResult = PopupResult.Canceled;

			if (building.Id == Guid.Empty)
			{
				var st = new StadiumPopupViewModel(_stadium.Name, building, IsBuildInProgress, _stadium.SpeedupCost);
				popupResult = await _popupService.ShowPopupAsync(st);
			}
			else
			{
				var st = new BuildingPopupViewModel(building, IsBuildInProgress, _stadium.SpeedupCost);
				popupResult = await _popupService.ShowPopupAsync(st);
			}

			// Only a Done result reloads from the server, with IsBusy raised while Update runs.
			if (popupResult != PopupResult.Done)
			{
				return;
			}

			IsBusy = true;
			await Update();
			IsBusy = false;
		}

		/// <summary>
		/// Builds the fixed map layout, where each entry carries an Id, placement values X, Y,
		/// Width and Height, and an image name. Levels and construction state are filled in later
		/// by UpdateStadium.
		/// </summary>
		private void InitBuildings()
		{
			// Only the stadium entry gets Level 1 and a Subproperties list, which UpdateStadium
			// clears and refills. The stadium and all parking entries carry MaxTier 10.
			Buildings = new List<Building>
			{
				new Building{ Id = Guid.Empty, X = 0.3216f, Y = 0.3666f, Height = 0.3513f, Width = 0.3128f, Level = 1, MaxTier = 10, ImageName = "stadion", Subproperties = new List<BuildingData>(), },
				new Building{ Id = Guids.Building_Fanshop, X = 0.5259f, Y = 0.656f, Height = 0.1412f, Width = 0.1335f, ImageName = "fanshop", },
				new Building{ Id = Guids.Building_Office, X = 0.6108f, Y = 0.549f, Height = 0.1847f, Width = 0.1135f, ImageName = "office", },
				new Building{ Id = Guids.Building_Museum, X = 0.0695f, Y = 0.2055f, Height = 0.1981f, Width = 0.181f, ImageName = "museum", },
				new Building{ Id = Guids.Building_Hotel, X = 0.1904f, Y = 0.2458f, Height = 0.2615f, Width = 0.2081f, ImageName = "hotel", },
				new Building{ Id = Guids.Building_MedCenter, X = 0.7551f, Y = 0.4921f, Height = 0.181f, Width = 0.1552f, ImageName = "med", },
				new Building{ Id = Guids.Building_FitnessStudio, X = 0.7822f, Y = 0.1805f, Height = 0.2032f, Width = 0.2081f, ImageName = "fitness", },
				new Building{ Id = Guids.Building_YouthCenter, X = 0.2979f, Y = 0.0518f, Height = 0.2657f, Width = 0.2878f, ImageName = "jugend", },
				new Building{ Id = Guids.Building_PublicView, X = 0.114f, Y = 0.6236f, Height = 0.2995f, Width = 0.331f, ImageName = "publicviewing", },
				new Building{ Id = Guids.Building_TrainingCenter, X = 0.4297f, Y = 0.1731f, Height = 0.4087f, Width = 0.4519f, ImageName = "training", },
				//parking
				new Building{ Id = Guids.Building_ParkingGarage1, X = 0.1682f, Y = 0.4620f, Height = 0.1875f, Width = 0.1135f, MaxTier = 10, ImageName = "parking_garage", },
				new Building{ Id = Guids.Building_ParkingGarage2, X = 0.1200f, Y = 0.5050f, Height = 0.1875f, Width = 0.1135f, MaxTier = 10, ImageName = "parking_garage", },
				new Building{ Id = Guids.Building_ParkingGarage3, X = 0.0716f, Y = 0.5481f, Height = 0.1875f, Width = 0.1135f, MaxTier = 10, ImageName = "parking_garage", },
				new Building{ Id = Guids.Building_ParkingGarage4, X = 0.0468f, Y = 0.3541f, Height = 0.1875f, Width = 0.1135f, MaxTier = 10, ImageName = "parking_garage", },
				new Building{ Id = Guids.Building_ParkingGarage5, X = 0.0000f, Y = 0.3967f, Height = 0.1875f, Width = 0.1135f, MaxTier = 10, ImageName = "parking_garage", },
				new Building{ Id = Guids.Building_ParkingGarage6, X = 0.0562f, Y = 0.0324f, Height = 0.1875f, Width = 0.1135f, MaxTier = 10, ImageName = "parking_garage", },
				new Building{ Id = Guids.Building_ParkingGarage7, X = 0.0072f, Y = 0.0754f, Height = 0.1875f, Width = 0.1135f, MaxTier = 10, ImageName = "parking_garage", },
				//parking space
				new Building{ Id = Guids.Building_ParkingSpace1, X = 0.4313f, Y = 0.7564f, Height = 0.1300f, Width = 0.1135f, MaxTier = 10, ImageName = "parking_lot", },
				new Building{ Id = Guids.Building_ParkingSpace2, X = 0.3829f, Y = 0.7990f, Height = 0.1300f, Width = 0.1135f, MaxTier = 10, ImageName = "parking_lot", },
				new Building{ Id = Guids.Building_ParkingSpace3, X = 0.3347f, Y = 0.8421f, Height = 0.1300f, Width = 0.1135f, MaxTier = 10, ImageName = "parking_lot", },
				new Building{ Id = Guids.Building_ParkingSpace4, X = 0.2862f, Y = 0.8851f, Height = 0.1300f, Width = 0.1135f, MaxTier = 10, ImageName = "parking_lot", },
				new Building{ Id = Guids.Building_ParkingSpace5, X = 0.4996f, Y = 0.8162f, Height = 0.1300f, Width = 0.1135f, MaxTier = 10, ImageName = "parking_lot", },
				new Building{ Id = Guids.Building_ParkingSpace6, X = 0.4511f, Y = 0.8592f, Height = 0.1300f, Width = 0.1135f, MaxTier = 10, ImageName = "parking_lot", },
				new Building{ Id = Guids.Building_ParkingSpace7, X = 0.5668f, Y = 0.8759f, Height = 0.1300f, Width = 0.1135f, MaxTier = 10, ImageName = "parking_lot", },
				new Building{ Id = Guids.Building_ParkingSpace8, X = 0.7178f, Y = 0.6768f, Height = 0.1300f, Width = 0.1135f, MaxTier = 10, ImageName = "parking_lot", },
				new Building{ Id = Guids.Building_ParkingSpace9, X = 0.6702f, Y = 0.7199f, Height = 0.1300f, Width = 0.1135f, MaxTier = 10, ImageName = "parking_lot", },
				new Building{ Id = Guids.Building_ParkingSpace10, X = 0.6217f, Y = 0.7629f, Height = 0.1300f, Width = 0.1135f, MaxTier = 10, ImageName = "parking_lot", },
				new Building{ Id = Guids.Building_ParkingSpace11, X = 0.7845f, Y = 0.7356f, Height = 0.1300f, Width = 0.1135f, MaxTier = 10, ImageName = "parking_lot", },
				new Building{ Id = Guids.Building_ParkingSpace12, X = 0.7369f, Y = 0.7782f, Height = 0.1300f, Width = 0.1135f, MaxTier = 10, ImageName = "parking_lot", },
				new Building{ Id = Guids.Building_ParkingSpace13, X = 0.6884f, Y = 0.8212f, Height = 0.1300f, Width = 0.1135f, MaxTier = 10, ImageName = "parking_lot", },
				new Building{ Id = Guids.Building_ParkingSpace14, X = 0.8379f, Y = 0.6194f, Height = 0.1300f, Width = 0.1135f, MaxTier = 10, ImageName = "parking_lot", },
				new Building{ Id = Guids.Building_ParkingSpace15, X = 0.8864f, Y = 0.5763f, Height = 0.1300f, Width = 0.1135f, MaxTier = 10, ImageName = "parking_lot", },
				new Building{ Id = Guids.Building_ParkingSpace16, X = 0.8885f, Y = 0.4504f, Height = 0.1300f, Width = 0.1135f, MaxTier = 10, ImageName = "parking_lot", },
				new Building{ Id = Guids.Building_ParkingSpace17, X = 0.8973f, Y = 0.3125f, Height = 0.1300f, Width = 0.1135f, MaxTier = 10, ImageName = "parking_lot", },
				new Building{ Id = Guids.Building_ParkingSpace18, X = 0.1997f, Y = 0.0532f, Height = 0.1300f, Width = 0.1135f, MaxTier = 10, ImageName = "parking_lot", },
				new Building{ Id = Guids.Building_ParkingSpace19, X = 0.2482f, Y = 0.0101f, Height = 0.1300f, Width = 0.1135f, MaxTier = 10, ImageName = "parking_lot", },
				new Building{ Id = Guids.Building_ParkingSpace20, X = 0.2966f, Y = -0.0324f, Height = 0.1300f, Width = 0.1135f, MaxTier = 10, ImageName = "parking_lot", },
				//parking vip space
				new Building{ Id = Guids.Building_ParkingVip1, X = 0.6798f, Y = 0.1180f, Height = 0.1300f, Width = 0.1135f, MaxTier = 10, ImageName = "parking_lot_vip", },
				new Building{ Id = Guids.Building_ParkingVip2, X = 0.7280f, Y = 0.0754f, Height = 0.1300f, Width = 0.1135f, MaxTier = 10, ImageName = "parking_lot_vip", },
				new Building{ Id = Guids.Building_ParkingVip3, X = 0.7757f, Y = 0.0324f, Height = 0.1300f, Width = 0.1135f, MaxTier = 10, ImageName = "parking_lot_vip", },
				new Building{ Id = Guids.Building_ParkingVip4, X = 0.6137f, Y = 0.0597f, Height = 0.1300f, Width = 0.1135f, MaxTier = 10, ImageName = "parking_lot_vip", },
				new Building{ Id = Guids.Building_ParkingVip5, X = 0.6621f, Y = 0.0166f, Height = 0.1300f, Width = 0.1135f, MaxTier = 10, ImageName = "parking_lot_vip", },
				new Building{ Id = Guids.Building_ParkingVip6, X = 0.5485f, Y = 0.0009f, Height = 0.1300f, Width = 0.1135f, MaxTier = 10, ImageName = "parking_lot_vip", },
			};

			// ToDictionary throws if two entries share an Id, so every Id in the list must be
			// unique.
			_buildingsCatalog = Buildings.ToDictionary(x => x.Id);
		}
	}
}
