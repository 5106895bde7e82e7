/*
 * Table cell with a main text plus top and bottom texts, filled from a MultiTextCell through
 * ICellView.Update. Initialize inflates the cell layout into this FrameLayout and keeps the three
 * TextViews that Update writes.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    public class MultiTextCellView : FrameLayout, ICellView
    {
        private TextView _multiMainText;
        private TextView _multiTextTop;
        private TextView _multiTextBottom;

        public MultiTextCellView(Context context) : base(context)
        {
            Initialize();
        }

        public MultiTextCellView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public MultiTextCellView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        /// <summary>
        /// Any other TableCell type is ignored, leaving the texts from the previous update in
        /// place.
        /// </summary>
        public void Update(TableCell tableCell)
        {
            if (tableCell is MultiTextCell multiTextTableCell)
            {
                _multiMainText.Text = multiTextTableCell.Text;
                _multiTextTop.Text = multiTextTableCell.MultiTopText;
                _multiTextBottom.Text = multiTextTableCell.MultiBottomText;

                // Only the main text takes the cell's font size and colour; the top and bottom
                // texts keep their layout styling.
                _multiMainText.SetTextAppearance(multiTextTableCell.FontSize.ToFontSize());
                _multiMainText.SetTextColor(multiTextTableCell.Color.ToColor(Context));
            }
        }

        private void Initialize()
        {
            // attachToRoot is true, so the returned view is this cell itself and the lookups
            // search its inflated children.
            var parentView = LayoutInflater.From(Context).Inflate(Resource.Layout.view_cell_multiText, this, true);
            _multiMainText = parentView.FindViewById<TextView>(Resource.Id.multiMainText);
            _multiTextTop = parentView.FindViewById<TextView>(Resource.Id.multiTextTop);
            _multiTextBottom = parentView.FindViewById<TextView>(Resource.Id.multiTextBottom);
        }
    }
}
