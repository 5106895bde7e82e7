/*
 * Touch listener that plays a chosen sound the moment a finger goes down on a view. It leaves the
 * event unhandled, so the view's normal click handling still runs.
 */
using System;
using Android.Views;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    public class SoundTouchListener : Java.Lang.Object, View.IOnTouchListener
    {
        private readonly ISoundManager _soundManager;
        private readonly Sounds _sound;

        /// <summary>
        /// With no argument, the sound is the enum's default member.
        /// </summary>
        public SoundTouchListener(Sounds sound = default)
        {
            _soundManager = ComponentFactory.Resolve<ISoundManager>();
            _sound = sound;
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down)
            {
                _soundManager.PlaySound(_sound);
            }
            // Returning false lets the view go on to process the touch, including raising Click.
            return false;
        }
    }
}
