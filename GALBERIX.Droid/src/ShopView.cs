/*
 * Shop screen with three tabs, for stars, free stars and medipacks, each built by AddCollection
 * from the same inflated layout and item template. Each tab's collection shows the list held in
 * the named view model property, and an empty-text view takes its visibility from that same
 * property.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
	public class ShopView : BaseTabbedView<ShopViewModel>
	{
		public ShopView(Context context) : base(context)
		{
            AddCollection("Stars".Translate(), nameof(ViewModel.StarsShop));
            AddCollection("FreeStars".Translate(), nameof(ViewModel.FreeStars));
            AddCollection("Medipacks".Translate(), nameof(ViewModel.MedipackShop));
		}

        private void AddCollection(string tabName, string sourceName)
        {
            var view = LayoutInflater.From(Context).Inflate(Resource.Layout.view_shop_item, null, false);
            AddTab(tabName, view);

            var collection = view.FindViewById<GTCollectionView>(Resource.Id.collectionView);
            collection.ItemTemplate = Resource.Layout.viewitem_shop_item;
            // Each item's Image value is turned into a string and looked up as an image resource
            // id.
            collection.Bind(Resource.Id.image, "ImageResource", "Image", x => x.ToString().GetImageId(Context));
            collection.Bind(Resource.Id.name, "Text", "Text");
            collection.Bind(Resource.Id.buyButton, "Title", "ButtonText");
            collection.Bind(Resource.Id.buyButton, "IsPremium", "IsPremium");
            collection.Bind(Resource.Id.buyButton, "Value", "Cost");
            // The buy button runs each item's own Command with its own CommandParameter.
            collection.Bind(Resource.Id.buyButton, "Command", "Command");
            collection.Bind(Resource.Id.buyButton, "CommandParameter", "CommandParameter");
            Bind(collection, nameof(collection.DataSource), sourceName);

            var emptyTextLayout = view.FindViewById<View>(Resource.Id.emptyText);
            Bind(emptyTextLayout, nameof(emptyTextLayout.Visibility), sourceName, x => x.ShowIfListIsNullOrEmpty());
        }
    }
}
