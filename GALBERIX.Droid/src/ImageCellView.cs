using Android.Content;
using Android.Runtime;
using Android.Util;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    /// <summary>
    /// Table cell showing the drawable named by an ImageCell.
    /// </summary>
    public class ImageCellView : GTImageView, ICellView
    {
        public ImageCellView(Context context) : base(context)
        {
        }

        public ImageCellView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ImageCellView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        /// <summary>
        /// Cells that are not ImageCell are ignored.
        /// </summary>
        public void Update(TableCell tableCell)
        {
            if (tableCell is ImageCell imageCell)
            {
                ImageName = imageCell.ImageName;
            }
        }
    }
}
