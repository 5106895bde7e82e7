/*
 * Grid of country flags bound to FlagCollectionViewModel.Flags; each cell shows a flag image found
 * by name.
 */
using Android.Content;
using Android.Runtime;
using Android.Widget;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    public class FlagCollectionView : BaseView<FlagCollectionViewModel>
    {
        public FlagCollectionView(Context context) : base(context)
        {
            var flagCollectionView = new GTCollectionView(Context, 5)
            {
                ItemTemplate = Resource.Layout.cell_flag
            };
            
            // The image id comes from a drawable name built from the country, e.g. Country 'de'
            // looks up 'flag_de'; collected flags are opaque, others drawn at 0.4 alpha.
            flagCollectionView.Bind(Resource.Id.flagImage, "ImageResource", nameof(CountryCollectionData.Country), x => StringExtension.GetImageId($"flag_{x}", Context));
            flagCollectionView.Bind(Resource.Id.flagImage, nameof(ImageView.Alpha), nameof(CountryCollectionData.IsCollected), x => (bool)x ? 1f : 0.4f);

            Bind(flagCollectionView, nameof(GTCollectionView.DataSource), nameof(FlagCollectionViewModel.Flags));
            
            SetContent(flagCollectionView);
        }
    }
}
