using System;

namespace GALBERIX.Droid
{
    /// <summary>
    /// Event data holding a slider's new value.
    /// </summary>
    public class SliderValueChangedEventArgs : EventArgs
    {
        public double Value { get; }

        public SliderValueChangedEventArgs(double value)
        {
            Value = value;
        }
    }
}
