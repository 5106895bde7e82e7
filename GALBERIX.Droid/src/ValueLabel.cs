/*
 * A text label for a signed percentage: setting Value rewrites the text and picks green, red or
 * gray by the value's sign.
 */
using Android.Content;
using Android.Util;
using Android.Widget;

namespace GALBERIX.Droid
{
    public class ValueLabel : TextView
    {
        #region Instance Variables
        private decimal _value;
        #endregion

        public decimal Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                // Positive values get an explicit plus and two decimals, e.g. 3.456 shows
                // "+3.46%", -2 shows "-2.00%" and 0 shows "0.00%". N2 also adds the current
                // culture's group separators.
                Text = $"{(_value > 0 ? "+" : string.Empty)}{_value:N2}%";

                if (_value > 0)
                {
                    SetTextColor(Resource.Color.green.ToColor(Context));
                }
                else if (_value < 0)
                {
                    SetTextColor(Resource.Color.red.ToColor(Context));
                }
                else
                {
                    SetTextColor(Resource.Color.faint_gray.ToColor(Context));
                }
            }
        }       

        #region Constructor(s)
        public ValueLabel(Context context) : base(context)  { }
        public ValueLabel(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ValueLabel(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        #endregion
    }
}
