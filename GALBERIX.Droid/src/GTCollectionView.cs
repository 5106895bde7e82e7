/*
 * Recycler view laid out as a grid, with three columns unless a column count is passed to the
 * constructor.
 */
using Android.Content;
using Android.Util;

namespace GALBERIX.Droid
{
    public class GTCollectionView : GTRecyclerView
    {
        readonly int _columnsCount = 3;
        public GTCollectionView(Context context) : base(context)
        {
            Initialize();
        }

        public GTCollectionView(Context context, int columnsCount) : base(context)
        {
            // Set before Initialize so the grid layout manager is created with this count.
            _columnsCount = columnsCount;
            Initialize();
        }

        public GTCollectionView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public GTCollectionView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        void Initialize()
        {
            SetLayoutManager(new AndroidX.RecyclerView.Widget.GridLayoutManager(Context, _columnsCount));
        }          
    }
}
