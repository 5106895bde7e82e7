/*
 * Stadium popup that binds three matching place blocks, plus profit, cost and build controls, to
 * StadiumPopupViewModel. BindPlaces wires every label and button of one block to a single
 * StadiumPlaces property and converts that object into each shown value. It also passes the object
 * as the command parameter of the plus and minus buttons. The two build buttons share their title
 * and visibility bindings through BindButton.
 */
using Android.Content;
using Android.Views;
using Android.Util;

using GALBERIX.Core;


namespace GALBERIX.Droid
{	
	[ViewForAttribute(typeof(StadiumPopupViewModel))]
	public class StadiumPopup : BasePopup<StadiumPopupViewModel>
	{			
		public StadiumPopup(Context context) : base(context)
		{		
			Initialize ();
		}

		public StadiumPopup(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize ();
		}

		public StadiumPopup(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{			
			Initialize ();
		}

		void Initialize()
		{						
			SetPopupContent (Resource.Layout.StadiumPopup);
		}

		protected override void Bind()
		{			
			BindPlaces (Resource.Id.BlockStands, "Stands");
			BindPlaces (Resource.Id.BlockSeats, "Seats");
			BindPlaces (Resource.Id.BlockVips, "Vips");

			Bind (Resource.Id.TextProfit, "Text", "Profit");

			var profitIncrease = FindViewById<GTLabel> (Resource.Id.TextProfitIncrease);
			Bind (profitIncrease, "Text", "ProfitIncrease");
			// The increase label is hidden when its text is null or empty, and a separate flag
			// sets its color.
			Bind (profitIncrease, "Visibility", "ProfitIncrease", x => x.HideIfNullOrEmpty());
			Bind (profitIncrease, "Color", "IsProfitIncreaseGood", x => GetGoodColor(x));


			Bind (Resource.Id.TextCost, "Text", "Cost");

			var costIncrease = FindViewById<GTLabel> (Resource.Id.TextCostIncrease);
			Bind (costIncrease, "Text", "CostIncrease");
			Bind (costIncrease, "Visibility", "CostIncrease", x => x.HideIfNullOrEmpty ());
			Bind (costIncrease, "Color", "IsCostsIncreaseGood", x => GetGoodColor(x));

			//Build
			GTButton buildButton = FindViewById<GTButton> (Resource.Id.ButtonBuild);
			Bind (buildButton, "Value", "EuroPrice");
			Bind (buildButton, ViewModel.BuildCommand);
			BindButton (buildButton);


			//BuildPremium
			GTButton buildPremiumButton = FindViewById<GTButton> (Resource.Id.ButtonBuildPremium);
			Bind (buildPremiumButton, "Value", "PremiumPrice");
			// Enabled only for a positive price, so a price of 0 disables the premium button. The
			// bound value must be a boxed int for the cast.
			Bind (buildPremiumButton, "Enabled", "PremiumPrice", x => (int)x > 0 );
			Bind (buildPremiumButton, ViewModel.PremiumBuildCommand);
			BindButton (buildPremiumButton);

			//Locked
			var layoutLocked = PopupContent.FindViewById(Resource.Id.LayoutLock);
			Bind (layoutLocked, "Visibility", "IsLockVisible", x => x.ToVisibility());
			Bind (layoutLocked, ViewModel.ShowLockedCommand);			
		}

		/// <summary>
		/// True at or above capacity; for example, 500 of 500 places shows the TextMax label.
		/// </summary>
		private bool IsMaximumPlaces(object x)
		{
			StadiumPlaces place = x as StadiumPlaces;
			return place.Current >= place.MaxCount;
		}

		/// <summary>
		/// False maps to the negative color and true to the positive one.
		/// </summary>
		private TableCellColor GetGoodColor(object x)
		{
			return ((bool)x == false) ? TableCellColor.Negative : TableCellColor.Positive;
		}

		private void BindButton(View button)
		{
			Bind (button, "Title", "BuildTitle");
			Bind (button, "Visibility", "CanBuild", x => x.ToVisibility ());
		}

		private void BindPlaces(int counterId, string vmPropertyName)
		{			
			//Counters			
			View counters = FindViewById(counterId);

			// Every converter reads the same StadiumPlaces object, so one change of that property
			// refreshes all fields of the block.
			Bind (counters, Resource.Id.TextName, "Text", vmPropertyName, x => (x as StadiumPlaces).Name);
			Bind (counters, Resource.Id.TextCurrent, "Text", vmPropertyName, x => string.Format ("{0:N0}", (x as StadiumPlaces).Current));
			Bind (counters, Resource.Id.TextPerSeat, "Text", vmPropertyName, x => (x as StadiumPlaces).IncreaseText);
			Bind (counters, Resource.Id.TextTime, "Text", vmPropertyName, x => (x as StadiumPlaces).Duration);
			Bind (counters, Resource.Id.TextTime, "Visibility", vmPropertyName, x => (x as StadiumPlaces).Duration.HideIfNullOrEmpty ());
			Bind (counters, Resource.Id.TextMax, "Visibility", vmPropertyName, x => IsMaximumPlaces(x).ToVisibility());

			//Increase
			GTButton buttonPlus = (GTButton) counters.FindViewById(Resource.Id.ButtonPlus);
			Bind (buttonPlus, ViewModel.IncreaseCommand);
			// Because the parameter is bound, the click handler passes this block's current
			// StadiumPlaces object to the command.
			Bind (buttonPlus, "CommandParameter", vmPropertyName);
			Bind (buttonPlus, "Enabled", vmPropertyName, x => (x as StadiumPlaces).IsIncreaseEnabled);
			Bind (buttonPlus, "Visibility", "CanBuild", x => x.ToVisibility());

			//Decrease
			GTButton buttonMinus = (GTButton) counters.FindViewById(Resource.Id.ButtonMinus);
			Bind (buttonMinus, ViewModel.DecreaseCommand);
			Bind (buttonMinus, "CommandParameter", vmPropertyName);	
			Bind (buttonMinus, "Enabled", vmPropertyName, x => (x as StadiumPlaces).IsDecreaseEnabled);
			Bind (buttonMinus, "Visibility", "CanDecrease", x => x.ToVisibility());

			//Speedup
			GTButton speedupButton = counters.FindViewById<GTButton> (Resource.Id.ButtonSpeedup);
			Bind (speedupButton, "Value", vmPropertyName, x => (x as StadiumPlaces).SpeedupPrice);
			Bind (speedupButton, "Visibility", vmPropertyName, x => (x as StadiumPlaces).BuildingData.IsUnderConstruction.ToVisibility());
			// The speed-up command receives the block's BuildingData instead of the StadiumPlaces
			// object.
			Bind (speedupButton, "CommandParameter", vmPropertyName, x => (x as StadiumPlaces).BuildingData);
			Bind (speedupButton, ViewModel.SpeedupCommand);
		}
	}
}
