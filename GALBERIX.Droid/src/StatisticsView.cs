/*
 * A base view for screens that show statistics in two list columns, left and right. The
 * constructor sets the StatisticsView layout. Derived views call InitStatistics once per side,
 * passing the name of the view-model property that holds that side's rows. InitStatistics sets the
 * list's item template and padding, binds each row's icon, caption, divider and value, and finally
 * binds the list's DataSource.
 */
using Android.Content;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    public class StatisticsView<T> : BaseView<T> where T : BaseViewModel
    {
        public StatisticsView(Context context) : base(context)
        {
            SetContent(GALBERIX.Droid.Resource.Layout.StatisticsView);
        }

        /// <summary>
        /// The left flag picks statisticsLeft when true and statisticsRight otherwise.
        /// </summary>
        protected void InitStatistics(bool left, string dataSourcePropertyName)
        {
            var listView = FindViewById<GTListView>(
                left ? Resource.Id.statisticsLeft : Resource.Id.statisticsRight);
            listView.ItemTemplate = Resource.Layout.StatisticsListItem;
            listView.SetContentPadding(Resources.GetDimensionPixelSize(Resource.Dimension.default_padding), Resources.GetDimensionPixelSize(Resource.Dimension.navigationbar_height));
            // The Image value is formatted to a string before GetImageId resolves it, so a null
            // image becomes an empty string.
            listView.Bind(Resource.Id.icon, "ImageResource", "Image",
                x => string.Format("{0}", x).GetImageId(Context));
            listView.Bind(Resource.Id.statisticsCaption, "Text", "Name");
            listView.Bind(Resource.Id.statisticsCaption, "TextColor", "IsTitle",
                x => x.SelectResourceId(Resource.Color.txt_black, Resource.Color.txt_weak).ToColor(Context));
            listView.Bind(Resource.Id.statisticsCaption, "Visibility", "Name", x => x.HideIfNullOrEmpty());
            listView.Bind(Resource.Id.icon, "Visibility", "Name", x => x.ShowIfNullOrEmpty());
            listView.Bind(Resource.Id.statisticsDivider, "Visibility", "IsTitle", x => x.ToVisibility());
            listView.Bind(Resource.Id.statisticsValue, "Text", "Value");
            listView.Bind(Resource.Id.statisticsValue, "TextColor", "IsMoney",
				x => x.SelectResourceId(Resource.Color.txt_red, Resource.Color.txt_black).ToColor(Context));
            listView.Bind(Resource.Id.statisticsValue, "Visibility", "Value", x => x.HideIfNullOrEmpty());
            // DataSource is bound last, after the item template and row bindings are set on the
            // list.
            Bind(listView, "DataSource", dataSourcePropertyName);
        }
    }
}
