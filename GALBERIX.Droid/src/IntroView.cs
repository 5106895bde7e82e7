/*
 * Plays the intro video once, full screen over the rest of the UI. The view starts hidden when
 * preferences say the intro has already played, and StartVideo does nothing in that case. Playback
 * begins only when the surface exists. Either the video ending or the skip button runs
 * OnVideoEnded. That method fades an overlay in and back out, marks the intro as played and starts
 * the music. At the end it hides the whole view and releases the player.
 */
using System;
using Android.Content;
using Android.Media;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    public class IntroView : FrameLayout
    {
        private SurfaceView _surfaceView;
        private MediaPlayer _player;
        private GTButton _button;

        public IntroView(Context context) : base(context)
        {
            Initialize();
        }

        public IntroView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public IntroView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
            var view = LayoutInflater.From(Context).Inflate(Resource.Layout.layout_intro, this, true);
            _surfaceView = view.FindViewById<SurfaceView>(Resource.Id.surface_view_intro);
            // The attached click handler makes the surface clickable, so taps on the video are
            // consumed and do not reach views underneath.
            _surfaceView.Click += OnDummyClick;
            // Once IntroVideoPlayed is true, the view is hidden from construction on and
            // StartVideo returns immediately.
            Visibility = ComponentFactory.Resolve<IPreferencesService>().IntroVideoPlayed.ToInverseVisibility();
            _button = view.FindViewById<GTButton>(Resource.Id.intro_button);
            _button.Click += OnSkipButtonClick;
        }

        void OnSkipButtonClick(object sender, System.EventArgs e)
        {
            // Disabling the button first stops repeated taps from starting the ending sequence
            // more than once.
            _button.Enabled = false;
            if (_player?.IsPlaying ?? false)
            {
                _player?.Stop();
            }
            OnVideoEnded();
        }

        void OnDummyClick(object sender, System.EventArgs e)
        {
            //do nothing
        }

        public void StartVideo()
        {
            if (Visibility != ViewStates.Visible)
                return;

            // The player is created here rather than in Initialize, so no media is loaded for an
            // intro that will not play.
            _player = MediaPlayer.Create(Context, Resource.Raw.intro);
            _player.SetVolume(100, 100);
            _player.SetVideoScalingMode(VideoScalingMode.ScaleToFitWithCropping);
            _player.SetOnCompletionListener(new OnCompletionListener(x =>
            {
                OnVideoEnded();
            }));
            // The player gets its display and starts only in SurfaceCreated. Before that, the
            // holder has no surface to draw on.
            _surfaceView.Holder.AddCallback(new SurfaceCallback(_player));
        }

        private void OnVideoEnded()
        {
            _button.Enabled = false;
            var shadow = FindViewById<View>(Resource.Id.view_overlay);
            // The overlay becomes clickable, so it blocks touches during both fades.
            shadow.Click += OnDummyClick;
            shadow.Alpha = 0;
            shadow.Visibility = ViewStates.Visible;
            // The flag is saved before the fades, so the intro counts as played even if the view
            // goes away mid-animation.
            ComponentFactory.Resolve<IPreferencesService>().IntroVideoPlayed = true;
            ComponentFactory.Resolve<ISoundManager>().PlayMusic();
            // Surface and button are hidden while the overlay covers them. The view itself goes
            // away only after the overlay fades back out, and the player is released and nulled
            // then.
            shadow.FadeIn(() =>
            {
                _surfaceView.Visibility = ViewStates.Gone;
                _button.Visibility = ViewStates.Gone;
                shadow.FadeOut(() =>
                {
                    Visibility = ViewStates.Gone;
                    _player?.Release();
                    _player = null;
                });
            });
        }

        /// <summary>
        /// Starts the player as soon as its surface is created. Size changes and destruction are
        /// ignored.
        /// </summary>
        private class SurfaceCallback : Java.Lang.Object, ISurfaceHolderCallback
        {
            private readonly MediaPlayer _player;

            public SurfaceCallback(MediaPlayer mediaPlayer)
            {
                _player = mediaPlayer;
            }

            public void SurfaceChanged(ISurfaceHolder holder, [Android.Runtime.GeneratedEnum] Android.Graphics.Format format, int width, int height)
            {
            }

            public void SurfaceCreated(ISurfaceHolder holder)
            {
                _player.SetDisplay(holder);
                _player.Start();
            }

            public void SurfaceDestroyed(ISurfaceHolder holder)
            {
            }
        }
    }

    /// <summary>
    /// Adapts a C# delegate to Android's completion listener interface. A null callback is ignored.
    /// </summary>
    public class OnCompletionListener : Java.Lang.Object, MediaPlayer.IOnCompletionListener
    {
        private readonly Action<MediaPlayer> _callback;
        public OnCompletionListener(Action<MediaPlayer> callback)
        {
            _callback = callback;
        }
        public void OnCompletion(MediaPlayer mp)
        {
            _callback?.Invoke(mp);
        }
    }
}
