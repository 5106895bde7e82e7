/*
 * Builds two lists of StatisticsItem rows for the stadium statistics screen from one GetStadium
 * response. StadiumStatistics has a fixed layout of audience and earnings figures.
 * BuildingsStatistics starts with the stadium name, then the three stand records, then the
 * remaining buildings ranked by earnings. Rows that carry only a name act as titles, and empty
 * items act as spacers.
 */
namespace GALBERIX.Core
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading.Tasks;

	public class StadiumStatisticsViewModel : BaseViewModel
	{
		private List<StatisticsItem> _buildingsStatistics;
		private List<StatisticsItem> _stadiumStatistics;

		private readonly INewStadiumService _stadiumService;

		public List<StatisticsItem> BuildingsStatistics { get => _buildingsStatistics; set => Set(ref _buildingsStatistics, value); }
		public List<StatisticsItem> StadiumStatistics { get => _stadiumStatistics; set => Set(ref _stadiumStatistics, value); }

		/// <summary>
		/// Labels are translated once, when the view model is created, and reused for every row.
		/// </summary>
		private readonly string _lastMatch = "LastMatch".Translate();
		private readonly string _average = "Average".Translate();
		private readonly string _total = "Total".Translate();
		private readonly string _level = "Level".Translate();

		public StadiumStatisticsViewModel(INewStadiumService stadiumService)
		{
			_stadiumService = stadiumService;
		}

		public async override Task Update()
		{
			Title = "Statistics".Translate();

			var stadium = await _stadiumService.GetStadium();

			// Lookup by Id for the helpers below; ToDictionary throws if the response repeats an
			// Id.
			var buildings = stadium.Buildings.ToDictionary(x => x.Id);

			// Rows with only a name become titles and parameterless rows are spacers; a third
			// argument of true formats the value as money.
			StadiumStatistics = new List<StatisticsItem>()
			{
				new StatisticsItem("Audience".Translate()),
				new StatisticsItem(),
				new StatisticsItem(_lastMatch, stadium.VisitorsLastMatch),
				new StatisticsItem(_average, stadium.VisitorsAverage),
				new StatisticsItem(_total, stadium.VisitorsTotal),
				new StatisticsItem(),
				new StatisticsItem(),
				new StatisticsItem("AudienceEarnings".Translate()),
				new StatisticsItem(),
				new StatisticsItem(_lastMatch, stadium.EarningsLastMatch, true),
				new StatisticsItem(_average, stadium.EarningsAverage, true),
				new StatisticsItem(_total, stadium.EarningsTotal, true),
			};

			var list = new List<StatisticsItem>()
			{
				new StatisticsItem(stadium.Name),
			};

			// The stands are added in this fixed order, and each one is skipped on its own when it
			// is absent from the response.
			AddStadiumPlacesInfo(list, Guids.Building_StadiumStands, buildings);
			AddStadiumPlacesInfo(list, Guids.Building_StadiumSeats, buildings);
			AddStadiumPlacesInfo(list, Guids.Building_StadiumVips, buildings);

			// Every other building follows, highest Earnings first, with CurrentValue breaking
			// ties.
			foreach (var item in stadium.Buildings.Where(x => x.Id != Guids.Building_StadiumStands && x.Id != Guids.Building_StadiumSeats && x.Id != Guids.Building_StadiumVips)
				.OrderByDescending(x => x.Earnings)
				.ThenByDescending(x => x.CurrentValue)
				.ToArray())
			{
				AddBuildingInfo(list, item.Id, buildings);
			}

			BuildingsStatistics = list;
		}

		/// <summary>
		/// Adds a spacer, the stand's name with its CurrentValue, and its last-match earnings as
		/// money. Unlike AddBuildingInfo, it keeps stands whose value is zero.
		/// </summary>
		private void AddStadiumPlacesInfo(List<StatisticsItem> list, System.Guid id, Dictionary<System.Guid, BuildingData> buildings)
		{
			if (!buildings.TryGetValue(id, out var building))
			{
				return;
			}

			list.Add(new StatisticsItem());
			list.Add(new StatisticsItem(building.Name, building.CurrentValue));
			list.Add(new StatisticsItem(_lastMatch, building.Earnings, true));
		}

		/// <summary>
		/// A building that is missing or has a CurrentValue of 0 or below adds nothing. Example:
		/// CurrentValue 3 with Earnings 0 yields two spacers, a title, a Level 3 row and no
		/// earnings row.
		/// </summary>
		private void AddBuildingInfo(List<StatisticsItem> list, System.Guid id, Dictionary<System.Guid, BuildingData> buildings)
		{
			if (!buildings.TryGetValue(id, out var building))
			{
				return;
			}

			if (building.CurrentValue <= 0)
			{
				return;
			}

			list.Add(new StatisticsItem());
			list.Add(new StatisticsItem());
			list.Add(new StatisticsItem(building.Name));
			list.Add(new StatisticsItem(_level, building.CurrentValue));

			if (building.Earnings > 0)
			{
				list.Add(new StatisticsItem(_lastMatch, building.Earnings, true));
			}
		}
	}
}
