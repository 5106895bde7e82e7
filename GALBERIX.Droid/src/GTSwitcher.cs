/*
 * On/off switch: a click turns it over; every change of IsOn raises IsOnChanged.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace GALBERIX.Droid
{
    public class GTSwitcher : FrameLayout
    {
        bool _isOn;

        public event EventHandler<SwitcherEventArgs> IsOnChanged;

        #region Constructors
        public GTSwitcher(Context context) : base(context)
        {
            Initialize();
        }

        public GTSwitcher(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public GTSwitcher(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        protected GTSwitcher(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Initialize();
        }
        #endregion

        void Initialize()
        {
            // A click goes through the IsOn setter, so it also updates Selected and raises
            // IsOnChanged. Every constructor, the JNI one included, adds this handler.
            Click += (sender, e) => IsOn = !IsOn;
        }

        public bool IsOn
        {
            get => _isOn;
            set
            {
                // Assigning the current value does nothing, so no event is raised.
                if (_isOn == value)
                {
                    return;
                }

                _isOn = value;
                // Mirrors the state in the view's selected state, which selector drawables can use
                // to draw on and off.
                Selected = value;
                IsOnChanged?.Invoke(this, new SwitcherEventArgs(value));
            }
        }
    }
}
