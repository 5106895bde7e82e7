/*
 * RecyclerView decoration that adds space above the first item and below the last, leaving other
 * items untouched.
 */
using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Java.Lang;

namespace GALBERIX.Droid
{
    public class ListPaddingDecoration : RecyclerView.ItemDecoration
    {
        private readonly int _top;
        private readonly int _bottom;

        public ListPaddingDecoration(int topPadding, int bottomPadding)
        {
            _top = topPadding;
            _bottom = bottomPadding;
        }

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            int dataSetPosition = parent.GetChildAdapterPosition(view);

            // Views with no adapter position, such as items being removed, get no offset.
            if (dataSetPosition == RecyclerView.NoPosition)
            {
                return;
            }

            if (dataSetPosition == 0)
            {
                outRect.Top = _top;
            }

            var adapter = parent.GetAdapter();
            // With three items, item 0 gets the top and item 2 the bottom; a single item gets
            // both. Without an adapter the bottom check is skipped.
            if (adapter != null && dataSetPosition == adapter.ItemCount - 1)
            {
                outRect.Bottom = _bottom;
            }
        }
    }
}
