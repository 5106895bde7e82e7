using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    /// <summary>
    /// Table cell showing a TextCell: its text with the cell's alignment, colour and font size.
    /// </summary>
    public class TextCellView : TextView, ICellView
    {
        public TextCellView(Context context) : base(context)
        {
        }

        public TextCellView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public TextCellView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        protected TextCellView(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Cells that are not TextCell are ignored.
        /// </summary>
        public void Update(TableCell tableCell)
        {
            if (!(tableCell is TextCell textCell))
            {
                return;
            }

            Text = textCell.Text;
            Gravity = textCell.Alignment.ToGravity();
            SetTextAppearance(textCell.FontSize.ToFontSize());
            SetTextColor(textCell.Color.ToColor(Context));
        }
    }
}
