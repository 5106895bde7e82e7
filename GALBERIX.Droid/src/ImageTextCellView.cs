/*
 * Lays out a GTImageView followed by a TextView in a horizontal row. Update copies an
 * ImageTextCell's image name, text, font size, colour and alignment onto them. A reused view can
 * be updated again, and each matching call overwrites all five values.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    /// <summary>
    /// Table cell showing an ImageTextCell: the named drawable beside the text.
    /// </summary>
    public class ImageTextCellView : LinearLayout, ICellView
    {
        GTImageView _image;
        TextView _text;

        public ImageTextCellView(Context context) : base(context)
        {
            Initialize();
        }

        public ImageTextCellView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public ImageTextCellView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        protected ImageTextCellView(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            // This constructor creates no children and takes the existing ones by index, so it
            // depends on Initialize having added the image at 0 and the text at 1.
            _image = (GTImageView)GetChildAt(0);
            _text = (TextView)GetChildAt(1);
        }

        void Initialize()
        {
            Orientation = Orientation.Horizontal;
            _image = new GTImageView(Context);
            _text = new TextView(Context);
            AddView(_image);
            AddView(_text);
        }

        /// <summary>
        /// Cells that are not ImageTextCell are ignored.
        /// </summary>
        public void Update(TableCell tableCell)
        {
            if (!(tableCell is ImageTextCell imageTextCell))
            {
                return;
            }

            _image.ImageName = imageTextCell.ImageName;
            _text.Text = imageTextCell.Text;
            // The appearance is set before the colour because a text appearance can carry its own
            // colour, which would otherwise replace the cell's.
            _text.SetTextAppearance(imageTextCell.FontSize.ToFontSize());
            _text.SetTextColor(imageTextCell.Color.ToColor(Context));
            _text.Gravity = imageTextCell.Alignment.ToGravity();
        }
    }
}
