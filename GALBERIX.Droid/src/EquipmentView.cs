/*
 * Builds a four-tab equipment screen: owned shirts, shirts to buy, owned emblems and emblems to
 * buy. One helper builds every tab. It inflates a list layout that has an empty-state panel, binds
 * each item's icon and buttons to fields of that item, then binds both the list and the panel to
 * one view-model collection. The empty panel's button runs a command that crosses over to the
 * other tab of the pair; for example, an empty owned-shirts tab offers the buy-shirts command.
 */
using System.Windows.Input;
using Android.Content;
using Android.Views;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    public class EquipmentView : BaseTabbedView<EquipmentViewModel>
    {
        /// <summary>
        /// Tabs appear in call order, so the tab index order is owned shirts, shirts to buy, owned
        /// emblems, emblems to buy.
        /// </summary>
        public EquipmentView(Context context) : base(context)
        {
            AddCollection("MyShirts".Translate(), nameof(ViewModel.MyShirts), "NoShirt".Translate(), "Buy".Translate(), ViewModel.GoToBuyShirtCommand);
            AddCollection("BuyShirts".Translate(), nameof(ViewModel.Shirts), "NoShirtToBuy".Translate(), "Activate".Translate(), ViewModel.GoToMyShirtCommand);
            AddCollection("MyEmblems".Translate(), nameof(ViewModel.MyEmblems), "NoEmblem".Translate(), "Buy".Translate(), ViewModel.GoToBuyEmblemCommand);
            AddCollection("BuyEmblems".Translate(), nameof(ViewModel.Emblems), "NoEmblemToBuy".Translate(), "Activate".Translate(), ViewModel.GoToMyEmblemCommand);
        }

        /// <summary>
        /// sourceName is the name of the view-model collection property that feeds both the list
        /// and the empty panel; the last three arguments configure only the empty panel.
        /// </summary>
        private void AddCollection(string tabName, string sourceName, string noDataMessage, string noDataButtonText, ICommand noDataCommand)
        {
            // It is inflated without a parent and with attach set to false, so AddTab is the one
            // that places it in the tab container.
            var content = LayoutInflater.From(Context).Inflate(Resource.Layout.CollectionWithNoData, null, false);
            AddTab(tabName, content);
            var collectionView = content.FindViewById<GTCollectionView>(Resource.Id.EquipmentCollectionView);
            collectionView.ItemTemplate = Resource.Layout.Item_Equipment;
            // The item's Image value is turned into a string and resolved to a drawable id in the
            // current context.
            collectionView.Bind(Resource.Id.EquipmentItemIcon, nameof(GTImageView.ImageResource), nameof(EquipmentItem.Image), x => x.ToString().GetImageId(Context));
            // The home and away buttons show only when ButtonText is null or empty, while the
            // single item button below uses the opposite rule. Each row therefore shows either the
            // home/away pair or the single button, never both.
            collectionView.Bind(Resource.Id.EquipmentHomeButton, nameof(View.Visibility), nameof(EquipmentItem.ButtonText), x => string.IsNullOrEmpty(x?.ToString()) ? ViewStates.Visible : ViewStates.Gone);
            // InUse 1 disables the home button and InUse 2 disables the away button. For example,
            // InUse = 2 leaves home enabled and away disabled. InUse is cast straight to int, so
            // it must be a boxed int.
            collectionView.Bind(Resource.Id.EquipmentHomeButton, nameof(View.Enabled), nameof(EquipmentItem.InUse), x => (int)x != 1);
            // The property name is a string literal rather than nameof, so renaming that member is
            // not caught at compile time.
            collectionView.Bind(Resource.Id.EquipmentHomeButton, nameof(GTButton.Command), "HomeCommand");
            collectionView.Bind(Resource.Id.EquipmentHomeButton, nameof(GTButton.CommandParameter), nameof(EquipmentItem.CommandParameter));
            collectionView.Bind(Resource.Id.EquipmentAwayButton, nameof(View.Visibility), nameof(EquipmentItem.ButtonText), x => string.IsNullOrEmpty(x?.ToString()) ? ViewStates.Visible : ViewStates.Gone);
            collectionView.Bind(Resource.Id.EquipmentAwayButton, nameof(View.Enabled), nameof(EquipmentItem.InUse), x => (int)x != 2);
            collectionView.Bind(Resource.Id.EquipmentAwayButton, nameof(GTButton.Command), "AwayCommand");
            collectionView.Bind(Resource.Id.EquipmentAwayButton, nameof(GTButton.CommandParameter), nameof(EquipmentItem.CommandParameter));
            collectionView.Bind(Resource.Id.EquipmentItemButton, nameof(GTButton.Title), nameof(EquipmentItem.ButtonText));
            collectionView.Bind(Resource.Id.EquipmentItemButton, nameof(GTButton.Visibility), nameof(EquipmentItem.ButtonText), x => string.IsNullOrEmpty(x?.ToString()) ? ViewStates.Gone : ViewStates.Visible);
            // The single button follows the same rule as the home button: it is disabled when
            // InUse is 1.
            collectionView.Bind(Resource.Id.EquipmentItemButton, nameof(GTButton.Enabled), nameof(EquipmentItem.InUse), x => (int)x != 1);
            collectionView.Bind(Resource.Id.EquipmentItemButton, nameof(GTButton.Value), nameof(EquipmentItem.Cost));
            // A positive cost marks the button premium; a Cost of 0 or less leaves it plain.
            collectionView.Bind(Resource.Id.EquipmentItemButton, nameof(GTButton.IsPremium), nameof(EquipmentItem.Cost),x => (int)x > 0);
            collectionView.Bind(Resource.Id.EquipmentItemButton, nameof(GTButton.Command), nameof(EquipmentItem.Command));
            collectionView.Bind(Resource.Id.EquipmentItemButton, nameof(GTButton.CommandParameter), nameof(EquipmentItem.CommandParameter));
            // The list's DataSource follows the view-model property named by sourceName, so the
            // constructor's nameof arguments must name existing collection properties.
            Bind(collectionView, nameof(collectionView.DataSource), sourceName);
            var noData = content.FindViewById<NoDataView>(Resource.Id.NoDataView);
            noData.Message = noDataMessage;
            noData.Button1Text = noDataButtonText;
            noData.Command1 = noDataCommand;
            // The empty panel is visible only while the same collection is null or empty, so it
            // and the list switch together on one property change.
            Bind(noData, nameof(noData.Visibility), sourceName, x => x.ShowIfListIsNullOrEmpty());
        }
    }
}
