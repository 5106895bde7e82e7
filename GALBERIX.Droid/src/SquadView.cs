/*
 * Builds the squad screen: a table of players with a no-data fallback, and a TabsView with four
 * tabs for the selected player: Player, Details, Upgrade and Sell. Everything is bound to
 * SquadViewModel. The constructor calls SetContent first because the table, the no-data view and
 * the TabsView are all looked up in that content, and _tabsView must be assigned before the
 * Add...Tab methods run. The player model and specifications views are kept in fields so that a
 * NeedToRefresh change can push SelectedPlayer into them again.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
	public class SquadView : BaseView<SquadViewModel>
	{
		private readonly TabsView _tabsView;
		private PlayerModelView _playerModel;
		private PlayerSpecifications _playerSpecifications;

		public SquadView(Context context) : base(context)
		{
			var view = SetContent(Resource.Layout.SquadView);
			
			var table = view.FindViewById<GTTableView>(Resource.Id.SquadTable);
			table.RowHeight = 60;
			table.HeaderRow = ViewModel.PlayersTableHeader;
			Bind(table, RowsPropertyName, () => ViewModel.PlayerTableRows);
			// Visibility is set on the table's container, not the table. The no-data view watches
			// the same PlayerTableRows through the opposite converter.
			Bind(view, Resource.Id.SquadTableContainer, VisibilityPropertyName, () => ViewModel.PlayerTableRows, HideIfListIsNullOrEmpty);
			
			var noData = view.FindViewById<NoDataView>(Resource.Id.SquadNoDataView);
			Bind(noData, VisibilityPropertyName, () => ViewModel.PlayerTableRows, ShowIfListIsNullOrEmpty);
			noData.Command1 = ViewModel.GoToTransferCommand;
			noData.Command2 = ViewModel.GoToScoutingCommand;

			_tabsView = view.FindViewById<TabsView>(Resource.Id.SquadTabsView);

			AddInfoTab();
			AddSkillsTab();
			AddUpgradeTab();
			AddSellTab();
		}

		private void AddInfoTab()
		{
			var view =  LayoutInflater.From(Context).Inflate(Resource.Layout.SquadViewPlayerTab, null, false);

			_playerModel = view.FindViewById<PlayerModelView>(Resource.Id.SquadViewPlayerModelInfo);
			Bind(_playerModel, PlayerDataPropertyName, () => ViewModel.SelectedPlayer);
			Bind(_playerModel, TrikotPropertyName, () => ViewModel.SquadShirt);
			// Shows the heal button and gives it the view model's HealPlayerCommand.
			_playerModel.ShowHealButton = true;
			_playerModel.HealButtonCommand = ViewModel.HealPlayerCommand;

			_playerSpecifications = view.FindViewById<PlayerSpecifications>(Resource.Id.SquadViewPlayerSpecificationsInfo);
			Bind(_playerSpecifications, PlayerDataPropertyName, () => ViewModel.SelectedPlayer);

			_tabsView.AddTab("Player".Translate(), view);
		}

		private void AddSkillsTab()
		{
			var view = new PlayerDetailsView(Context);
			// The PlayerDetailsView setter rebuilds its rows each time the bound Skills value is
			// assigned.
			Bind(view, nameof(ViewModel.Skills), () => ViewModel.Skills);
			_tabsView.AddTab("Details".Translate(), view);
		}

		private void AddUpgradeTab()
		{
			var view =  LayoutInflater.FromContext(Context).Inflate(Resource.Layout.PlayerUpgrade, null, false);
			var description = view.FindViewById<TextView>(Resource.Id.UpgradeDescription);
			Bind(description, TextPropertyName, () => ViewModel.UpgradeDescription);
			// The description and the error view both follow UpgradeDescription through opposite
			// converters, so the error view takes the description's place.
			Bind(description, VisibilityPropertyName, () => ViewModel.UpgradeDescription, HideIfNullOrEmpty);
		
			var error = view.FindViewById<View>(Resource.Id.ErrorView);
			Bind(error,VisibilityPropertyName,() => ViewModel.UpgradeDescription, ShowIfNullOrEmpty);
			
			var slider = view.FindViewById<GTSlider>(Resource.Id.PlayerUpgradeSlider);
			// Only this upgrade slider resets to its minimum; the price and hour sliders on the
			// Sell tab set this to false.
			slider.ResetToMinimum = true;
			// The range runs from the player's current Strength up to SliderMaxUpgradeStrength,
			// and both become 0 with no SquadPlayerData selected. The slider is enabled unless
			// IsUpgraded is true; a null player also gives null != true, so it stays enabled.
			Bind(slider, "MinValue", () => ViewModel.SelectedPlayer, x => (double)((x as SquadPlayerData)?.Strength ?? 0));
			Bind(slider, "MaxValue", () => ViewModel.SelectedPlayer, x => (x as SquadPlayerData)?.SliderMaxUpgradeStrength ?? 0d);
			Bind(slider, EnabledPropertyName, () => ViewModel.SelectedPlayer, x => (x as SquadPlayerData)?.IsUpgraded != true);
			Bind(slider, nameof(ViewModel.UpgradeStrength));
			
			var strengthIndicator = view.FindViewById<TextView>(Resource.Id.PlayerUpgradeIndicatorValueLabel);
			// Cast to decimal and shown with two decimals, e.g. 6.5 becomes "6.50" where the
			// decimal separator is a dot.
			Bind(strengthIndicator, TextPropertyName, () => ViewModel.UpgradeStrength, x => ((decimal) x).ToString("N2"));
			
			var strengthIncrease = view.FindViewById<TextView>(Resource.Id.PlayerUpgradeIndicatorIncreaseLabel);
			Bind(strengthIncrease, TextPropertyName, () => ViewModel.StrengthIncrease);
			Bind(strengthIncrease, VisibilityPropertyName, () => ViewModel.StrengthIncrease, HideIfNullOrEmpty);
			
			var starsView = view.FindViewById<GTStrengthStarsView>(Resource.Id.PlayerUpgradeStrengthStarsView);
			Bind(starsView, StrengthPropertyName, () => ViewModel.UpgradeStrength);
			
			var strengthString = view.FindViewById<TextView>(Resource.Id.PlayerUpgradeStrengthNameLabel);
			// The text label, the stars view and the indicator all follow the same
			// UpgradeStrength, so moving the slider updates all three.
			Bind(strengthString, TextPropertyName, () => ViewModel.UpgradeStrength, x => NumericExtention.GetStrengthName((decimal)x));
			
			var btn = view.FindViewById<GTButton>(Resource.Id.TransferPlayerPriceButton);
			btn.Title = "Upgrade".Translate();
			// Marked premium; its price comes from UpgradeCost, and it can be used only while
			// IsUpgradeEnabled.
			btn.IsPremium = true;
			Bind(btn, ValuePropertyName, () => ViewModel.UpgradeCost);
			Bind(btn, EnabledPropertyName, () => ViewModel.IsUpgradeEnabled);
			Bind(btn, ViewModel.UpgradePlayerCommand);
			
			_tabsView.AddTab("Upgrade".Translate(), view);
		}

		private void AddSellTab()
		{
			var view =  LayoutInflater.FromContext(Context).Inflate(Resource.Layout.SquadViewSell, null, false);
			_tabsView.AddTab("Sell".Translate(), view);

			// IsOnAuction switches between the sell controls and the snackbar through ToVisibility
			// and ToInverseVisibility.
			Bind(view, Resource.Id.SquadViewSellView, VisibilityPropertyName, () => ViewModel.IsOnAuction, ToVisibility);
			Bind(view, Resource.Id.SquadViewSnakebar, VisibilityPropertyName, () => ViewModel.IsOnAuction, ToInverseVisibility);
			
			Bind(view, Resource.Id.SquadViewSellLabel, TextPropertyName, () => ViewModel.AuctionDesription);
			Bind(view, Resource.Id.SquadViewAuctionLabel, TextPropertyName, () => ViewModel.SellDescription);

			var tmBtn = view.FindViewById<GTButton>(Resource.Id.SquadViewSendToTransfermarket);
			Bind(tmBtn, ValuePropertyName, () => ViewModel.SendToAuctionCost);
			Bind(tmBtn, ViewModel.SendToTransfermarketCommand);

			var auctionBtn = view.FindViewById<GTButton>(Resource.Id.SquadViewSellPlayerNow);
			Bind(auctionBtn, ViewModel.SellCommand);
		
			var priceSlider = view.FindViewById<GTSlider>(Resource.Id.SquadViewPriceSlider);
			priceSlider.ResetToMinimum = false;
			Bind(priceSlider, "MaxValue", () => ViewModel.AuctionMaxPrice);
			Bind(priceSlider, "MinValue", () => ViewModel.AuctionMinPrice);
			Bind(priceSlider, nameof(ViewModel.AuctionPrice));
			
			// N0 rounds to whole units with group separators, e.g. 12500 shows as "12,500 €" in an
			// English culture.
			Bind(view, Resource.Id.SquadViewPriceLabel, TextPropertyName, () => ViewModel.AuctionPrice, x => $"{x:N0} €");
			
			var hourSlider = view.FindViewById<GTSlider>(Resource.Id.SquadViewHoursSlider);
			hourSlider.ResetToMinimum = false;
			Bind(hourSlider, "MinValue", () => ViewModel.AuctionMinHours);
			Bind(hourSlider, "MaxValue", () => ViewModel.AuctionMaxHours);
			Bind(hourSlider, nameof(ViewModel.AuctionHours));

			Bind(view, Resource.Id.SquadViewHoursLabel, TextPropertyName, () => ViewModel.AuctionEndDate);
			Bind(view, Resource.Id.SquadViewEndTmaketLabel, TextPropertyName, () => ViewModel.TransfermarketEndDate);
			
			// The current bid uses the same whole-number euro format as the price label above.
			Bind(view, Resource.Id.SquadViewActualBidLabel, TextPropertyName, () => ViewModel.CurrentBid, x => $"{x:N0} €");
			Bind(view, Resource.Id.SquadViewSnakeTeamName, TextPropertyName, () => ViewModel.BidTeamName);
			Bind(view, Resource.Id.SquadViewImageView, "TeamLogo", () => ViewModel.BidTeamLogo);
		}

		/// <summary>
		/// The base handler runs first. After that, a NeedToRefresh change assigns SelectedPlayer
		/// straight into both Info tab views. The null checks skip this before those fields are set
		/// and when no player is selected.
		/// </summary>
		protected override void OnPropertyChanged(string propertyName)
		{
			base.OnPropertyChanged(propertyName);
			if (propertyName == nameof(ViewModel.NeedToRefresh) && _playerModel != null && _playerSpecifications != null && ViewModel.SelectedPlayer != null)
			{
				_playerModel.PlayerData = ViewModel.SelectedPlayer;
				_playerSpecifications.PlayerData = ViewModel.SelectedPlayer;
			}
		}
	}
}
