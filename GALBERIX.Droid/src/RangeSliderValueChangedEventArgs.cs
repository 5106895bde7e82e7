using System;

namespace GALBERIX.Droid
{
    /// <summary>
    /// Event data holding the new lower or upper value of a range slider.
    /// </summary>
    public class RangeSliderValueChangedEventArgs : EventArgs
    {
        public int Value { get; }

        public RangeSliderValueChangedEventArgs(int value)
        {
            Value = value;
        }
    }
}
