/*
 * Vertical recycler list that takes its item layout from the itemTemplate XML attribute and adds
 * bottom padding to its content.
 */
using Android.Content;
using Android.Util;
using Android.Widget;

namespace GALBERIX.Droid
{
    public class GTListView : GTRecyclerView
    {
        #region Constructors
        public GTListView(Context context)
            : base(context)
        {
            Initialize(null);
        }

        public GTListView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Initialize(attrs);
        }

        public GTListView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            Initialize(attrs);
        }
        #endregion

        private void Initialize(IAttributeSet attrs)
        {
            // The layout manager receives IsInEditMode when it is created.
            SetLayoutManager(new GTListViewLayoutManager(Context, IsInEditMode));

            if (attrs != null)
            {
                var typedArray = Context.ObtainStyledAttributes(attrs, Resource.Styleable.GTListView);
                // A missing attribute yields 0, meaning no template.
                ItemTemplate = typedArray.GetResourceId(Resource.Styleable.GTListView_itemTemplate, 0);
                typedArray.Recycle();
            }

            SetContentPadding(0, Resources.GetDimensionPixelSize(Resource.Dimension.space_10dp));
        }

        public void SetContentPadding(int top, int bottom)
        {
            // Each call adds a further decoration beside the one added in Initialize rather than
            // replacing it.
            AddItemDecoration(new ListPaddingDecoration(top, bottom));
        }
    }
}
