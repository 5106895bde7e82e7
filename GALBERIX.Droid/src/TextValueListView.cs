/*
 * A list view whose rows use the text-value cell layout and bind three views of each row to a
 * TextValueItem's text, value and image name.
 */
using Android.Content;
using Android.Util;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    public class TextValueListView : GTListView
    {
        #region Constructor(s)
        public TextValueListView(Context context) : base(context) { Initialize(); }
        public TextValueListView(Context context, IAttributeSet attrs) : base(context, attrs) { Initialize(); }
        public TextValueListView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)  { Initialize(); }
        #endregion

        private void Initialize()
        {
            ItemTemplate = Resource.Layout.cell_list_textvalue;

            SetContentPadding(0, Resources.GetDimensionPixelSize(Resource.Dimension.cell_padding_vertical));

            Bind(Resource.Id.itemText, nameof(TextValueItem.Text), nameof(TextValueItem.Text));
            // The first name is the view property and the second the item property, so the value
            // view's Text shows the item's Value.
            Bind(Resource.Id.itemValue, nameof(TextValueItem.Text), nameof(TextValueItem.Value));
            // The converter turns the image name into a drawable id; a null name yields null
            // instead of an id.
            Bind(Resource.Id.itemImage, nameof(GTImageView.ImageResource), nameof(TextValueItem.ImageName), (x) => (x?.ToString()?.GetImageId(Context)));

        }
    }
}
