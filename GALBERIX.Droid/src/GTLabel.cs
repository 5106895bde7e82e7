/*
 * Text view with two ways to set the text color: a color resource id through ColorId, or a table
 * cell color value through Color. Both convert against the view's Context, and whichever is set
 * last decides the shown color, while the other stored value is not updated.
 */
using Android.Content;
using Android.Util;
using Android.Widget;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
	public class GTLabel : TextView
	{
		#region Properties

        private int _colorId;
        public int ColorId
        {
            get => _colorId;
            set
            {
                _colorId = value;
                SetTextColor(_colorId.ToColor(Context));
            }
        }

        private TableCellColor _color;

        public TableCellColor Color
        {
            get => _color;
            set
            {
                _color = value;
                SetTextColor(_color.ToColor(Context));
            }
        }
		#endregion

		#region Constructors
		public GTLabel(Context context)
			: base(context)
		{
		}

		public GTLabel(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{
		}

		public GTLabel(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
        }
        #endregion
    }
}
