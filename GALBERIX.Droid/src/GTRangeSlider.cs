/*
 * Slider for a range: the selected lower and upper values lie between MinValue and MaxValue. Its
 * label shows Name and the selection; with DisplayMax an upper value at MaxValue reads "Max".
 * Changing the lower or upper value raises SelectedMinValueChanged or SelectedMaxValueChanged.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    public class GTRangeSlider : FrameLayout
    {
        TextView _label;
        int _minValue;
        int _maxValue;
        int _selectedMinValue;
        int _selectedMaxValue;
        string _name;
        bool _displayMax;

        public event EventHandler<RangeSliderValueChangedEventArgs> SelectedMinValueChanged;
        public event EventHandler<RangeSliderValueChangedEventArgs> SelectedMaxValueChanged;

        #region Constructors
        public GTRangeSlider(Context context) : base(context)
        {
            Initialize();
        }

        public GTRangeSlider(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public GTRangeSlider(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        protected GTRangeSlider(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Initialize();
        }
        #endregion

        void Initialize()
        {
            _label = new TextView(Context);
            AddView(_label);
            UpdateLabel();
        }

        public int MinValue
        {
            get => _minValue;
            set
            {
                // A lower thumb at the start stays at the start.
                var atStart = _selectedMinValue <= _minValue;
                _minValue = value;
                SetSelection(atStart ? _minValue : _selectedMinValue, _selectedMaxValue);
            }
        }

        public int MaxValue
        {
            get => _maxValue;
            set
            {
                // An upper thumb at the end stays at the end.
                var atEnd = _selectedMaxValue >= _maxValue;
                _maxValue = value;
                SetSelection(_selectedMinValue, atEnd ? _maxValue : _selectedMaxValue);
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                UpdateLabel();
            }
        }

        public bool DisplayMax
        {
            get => _displayMax;
            set
            {
                _displayMax = value;
                UpdateLabel();
            }
        }

        public int SelectedMinValue
        {
            get => _selectedMinValue;
            set => SetSelection(value, _selectedMaxValue);
        }

        public int SelectedMaxValue
        {
            get => _selectedMaxValue;
            set => SetSelection(_selectedMinValue, value);
        }

        /// <summary>
        /// Selects the range from min to max, each kept within MinValue and MaxValue.
        /// </summary>
        public void SetSelection(int min, int max)
        {
            var newMin = Clamp(min);
            var newMax = Math.Max(newMin, Clamp(max));
            var minChanged = newMin != _selectedMinValue;
            var maxChanged = newMax != _selectedMaxValue;
            _selectedMinValue = newMin;
            _selectedMaxValue = newMax;
            UpdateLabel();

            if (minChanged)
            {
                SelectedMinValueChanged?.Invoke(this, new RangeSliderValueChangedEventArgs(_selectedMinValue));
            }

            if (maxChanged)
            {
                SelectedMaxValueChanged?.Invoke(this, new RangeSliderValueChangedEventArgs(_selectedMaxValue));
            }
        }

        /// <summary>
        /// Selects the whole range.
        /// </summary>
        public void Reset()
        {
            SetSelection(_minValue, _maxValue);
        }

        int Clamp(int value) => Math.Max(_minValue, Math.Min(_maxValue, value));

        void UpdateLabel()
        {
            if (_label == null)
            {
                return;
            }

            var max = _displayMax && _selectedMaxValue == _maxValue ? "Max".Translate() : _selectedMaxValue.ToString();
            _label.Text = $"{_name}: {_selectedMinValue} - {max}";
        }
    }
}
