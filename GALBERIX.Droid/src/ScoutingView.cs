/*
 * Scouting screen with two tabs, added in this order: an instruct tab and a table of scouted
 * players. The instruct tab ties a position picker, normal, speed-up and premium instruct buttons,
 * and timer texts to the view model. IsPremiumInstructEnabled decides whether the speed-up or the
 * premium instruct button is visible, and the two enabled flags also hide the cycle counters and
 * dim the button layouts.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
	public class ScoutingView : BaseTabbedView<ScoutingViewModel>
	{
		private GTTableView _playersTable;

		public ScoutingView(Context context) : base(context)
		{
			AddInstructView();
			AddPlayersTable();
		}

		private void AddPlayersTable()
		{
			// Header, empty-table message and row height are fixed at creation; only Rows is
			// bound, to ScoutedPlayers.
			_playersTable = new GTTableView(Context)
			{
				HeaderRow = ViewModel.PlayersListHeader,
				NoDataMessage = ViewModel.NoPlayersMessage,
				RowHeight = 60,
			};

			AddTab("YouthPlayerTab".Translate(), _playersTable);
			Bind(_playersTable, nameof(_playersTable.Rows), nameof(ViewModel.ScoutedPlayers));
		}

		private void AddInstructView()
		{
			var instructView = new InstructView(Context);
			AddTab("InstructTab".Translate(), instructView);

			// The picker's selected index and its Enabled state both follow the view model, so it
			// can be used only while premium instruct is enabled.
			var combo = instructView.FindViewById<ComboBox>(Resource.Id.instructComboBox);
			combo.Items = ViewModel.PositionsList;
			combo.Text = "SelectPosition".Translate();
			Bind(combo, nameof(ViewModel.SelectedPositionIndex));
			Bind(combo, "Enabled", nameof(ViewModel.IsPremiumInstructEnabled), null, false);

			// instruct
			var instructBtn = instructView.FindViewById<GTButton>(Resource.Id.instructButton);
			instructBtn.Title = "Instruct".Translate();
			Bind(instructBtn, ViewModel.InstructCommand);
			Bind(instructBtn, "Value", nameof(ViewModel.InstructCost), null, false);

			var speedupBtn = instructView.FindViewById<GTButton>(Resource.Id.speedupButton);
			speedupBtn.IsPremium = true;
			speedupBtn.Title = "SpeedUp".Translate();
			Bind(speedupBtn, ViewModel.SpeedupCommand);
			Bind(speedupBtn, "Value", "SpeedupCost", null, false);
			// Speed-up is shown only while premium instruct is off, the opposite of the premium
			// button below.
			Bind(speedupBtn, "Visibility", nameof(ViewModel.IsPremiumInstructEnabled), x => (!(bool)x).ToVisibility(true), false);

			// premium instruct
			var premiumInstructBtn = instructView.FindViewById<GTButton>(Resource.Id.premiumInstructButton);
			premiumInstructBtn.IsPremium = true;
			premiumInstructBtn.Title = "Instruct".Translate();
			Bind(premiumInstructBtn, ViewModel.PremiumInstructCommand);
			Bind(premiumInstructBtn, "Value", nameof(ViewModel.PremiumInstructCost), null, false);
			Bind(premiumInstructBtn, "Visibility", nameof(ViewModel.IsPremiumInstructEnabled), x => ((bool)x).ToVisibility(true), false);

			// Hours are padded to two digits, so 5 becomes "05".
			Bind(instructView, Resource.Id.hourCountText, "Text", nameof(ViewModel.InstructHours), x => ((int)x).ToString("D2"));
			Bind(instructView, Resource.Id.inctructCyclesCountText, "Text", nameof(ViewModel.TimeToInstruct));
			Bind(instructView, Resource.Id.premiumInstructCyclesCountText, "Text", nameof(ViewModel.TimeToPremiumInstruct));

			// Both cycle counters are shown while their instruct option is disabled and hidden
			// while it is enabled.
			Bind(instructView, Resource.Id.instructCyclesLayout, "Visibility", nameof(ViewModel.IsInstructEnabled), x => (!(bool)x).ToVisibility(true));
			Bind(instructView, Resource.Id.premiumInstructCyclesLayout, "Visibility", nameof(ViewModel.IsPremiumInstructEnabled), x => (!(bool)x).ToVisibility(true));

			// Button layouts stay fully opaque when their option is enabled and drop to half alpha
			// otherwise.
			Bind(instructView, Resource.Id.instructButtonLayout, "Alpha", nameof(ViewModel.IsInstructEnabled), x => (bool)x ? 1.0f : 0.5f);
			Bind(instructView, Resource.Id.premiumInstructButtonLayout, "Alpha", nameof(ViewModel.IsPremiumInstructEnabled), x => (bool)x ? 1.0f : 0.5f);
		}
	}
}
