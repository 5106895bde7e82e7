/*
 * A table cell view showing a title and a subtitle taken from a TitleSubtitleCell. Every
 * constructor looks up the two text views once, in Initialize. Update then copies the cell's Title
 * and Text into them, and a cell of any other type leaves the view unchanged.
 */
using GALBERIX.Core;
using Android.Widget;
using Android.Content;
using Android.Util;
using Android.Views;

namespace GALBERIX.Droid
{
    public class TitleSubtitleCellView : FrameLayout, GALBERIX.Core.ICellView
    {
        private TextView _title;
        private TextView _subtitle;

        public TitleSubtitleCellView(Context context) : base(context)
        {
            Initialize();
        }

        public TitleSubtitleCellView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public TitleSubtitleCellView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Initialize();
        }

        public TitleSubtitleCellView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Initialize();
        }

        protected TitleSubtitleCellView(System.IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Initialize();
        }

        private void Initialize()
        {
            // Existing children are searched when the view already has some. The TitleSubtitleView
            // layout is inflated into this view only when it has none.
            var v = ChildCount > 0 ? this : LayoutInflater.From(Context).Inflate(Resource.Layout.TitleSubtitleView, this, true);

            _title = v.FindViewById<TextView>(Resource.Id.TitleSubtitleView_title);
            _subtitle = v.FindViewById<TextView>(Resource.Id.TitleSubtitleView_subtitle);
        }

        public void Update(TableCell tableCell)
        {
            if (!(tableCell is TitleSubtitleCell titleSubtitleCell))
            {
                return;
            }

            _title.Text = titleSubtitleCell.Title;
            // The subtitle is filled from the cell's Text property.
            _subtitle.Text = titleSubtitleCell.Text;
        }
    }
}
