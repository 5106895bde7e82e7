/*
 * Slider holding a Value between MinValue and MaxValue. A change of the range keeps the value
 * within it, or with ResetToMinimum moves it to MinValue. Every change of Value raises
 * ValueChanged.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace GALBERIX.Droid
{
    public class GTSlider : FrameLayout
    {
        double _minValue;
        double _maxValue;
        double _value;

        public event EventHandler<SliderValueChangedEventArgs> ValueChanged;

        #region Constructors
        public GTSlider(Context context) : base(context)
        {
        }

        public GTSlider(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public GTSlider(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        protected GTSlider(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
        #endregion

        /// <summary>
        /// When set, a new range moves the value to its minimum.
        /// </summary>
        public bool ResetToMinimum { get; set; }

        public double MinValue
        {
            get => _minValue;
            set
            {
                _minValue = value;
                OnRangeChanged();
            }
        }

        public double MaxValue
        {
            get => _maxValue;
            set
            {
                _maxValue = value;
                OnRangeChanged();
            }
        }

        public double Value
        {
            get => _value;
            set
            {
                var newValue = Clamp(value);
                if (newValue == _value)
                {
                    return;
                }

                _value = newValue;
                ValueChanged?.Invoke(this, new SliderValueChangedEventArgs(_value));
            }
        }

        void OnRangeChanged()
        {
            Value = ResetToMinimum ? _minValue : _value;
        }

        double Clamp(double value) => Math.Max(_minValue, Math.Min(_maxValue, value));
    }
}
