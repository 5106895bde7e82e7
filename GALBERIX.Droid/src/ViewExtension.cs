/*
 * View helpers for fading, layout size and touch sounds, plus mappings from table cell alignment,
 * color and font size values to Android gravity, colors and styles.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using GALBERIX.Core;
using Java.Lang;
using Object = Java.Lang.Object;

namespace GALBERIX.Droid
{
    public static class ViewExtension
    {
        const int AnimationLength = 300;

        /// <summary>
        /// Every TableCellColor passed to ToColor needs an entry here, since an unmapped value
        /// throws KeyNotFoundException. Accent and Light share one color.
        /// </summary>
        static Dictionary<TableCellColor, int> _colors = new Dictionary<TableCellColor, int>()
        {
            { TableCellColor.Default, Resource.Color.black },
            { TableCellColor.Accent, Resource.Color.light_gray },
            { TableCellColor.Negative, Resource.Color.red },
            { TableCellColor.Positive, Resource.Color.green },
            { TableCellColor.Light, Resource.Color.light_gray },
            { TableCellColor.Highlight, Resource.Color.orange }
        };

        /// <summary>
        /// A fully opaque view is left alone; otherwise alpha animates to 1 over 300 ms.
        /// </summary>
        public static void FadeIn(this View view)
        {
            if (view.Alpha >= 1)
            {
                return;
            }
            view.Animate().SetDuration(AnimationLength).Alpha(1);
        }

        /// <summary>
        /// When the view is already transparent, the callback runs at once, synchronously;
        /// otherwise it runs when the animation ends.
        /// </summary>
        public static void FadeOut(this View view, System.Action callback, int length = AnimationLength)
        {
            if (view.Alpha <= 0)
            {
                callback?.Invoke();
                return;
            }
            view.Animate().SetDuration(length).Alpha(0).WithEndAction(new Runnable(callback));
        }

        public static void FadeIn(this View view, System.Action callback, int length = AnimationLength)
        {
            if (view.Alpha >= 1)
            {
                callback?.Invoke();
                return;
            }
            view.Animate().SetDuration(length).Alpha(1).WithEndAction(new Runnable(callback));
        }

        /// <summary>
        /// Any alignment other than Right or Center falls back to start; Start and End follow the
        /// layout direction.
        /// </summary>
        public static GravityFlags ToGravity(this TableCellAlignment alignment)
        {
            switch (alignment)
            {
                case TableCellAlignment.Right: return GravityFlags.End | GravityFlags.CenterVertical;
                case TableCellAlignment.Center: return GravityFlags.Center;
                default: return GravityFlags.Start | GravityFlags.CenterVertical;
            }
        }

        public static Color ToColor(this TableCellColor color, Context context) => new Color(ContextCompat.GetColor(context, _colors[color]));

        public static int ToFontSize(this TableCellFontSize fontsize)
        {
            // Returns a style resource id, not a size: Small selects the slim text style, and
            // every other size the standard one.
            return fontsize == TableCellFontSize.Small ? Resource.Style.TextViewSlim : Resource.Style.TextViewStyle;
        }

        /// <summary>
        /// The view must already have LayoutParameters, e.g. after being added to a parent;
        /// assigning them back requests a new layout.
        /// </summary>
        public static void SetSize(this View view, int width, int height)
        {
            var layoutParams = view.LayoutParameters;
            layoutParams.Width = width;
            layoutParams.Height = height;
            view.LayoutParameters = layoutParams;
        }

        /// <summary>
        /// Replaces any existing touch listener on the view with a SoundTouchListener for the given
        /// sound.
        /// </summary>
        public static void SetSoundEffect(this View view, Sounds sound=Sounds.None)
        {
            var listener = new SoundTouchListener(sound);
            view.SetOnTouchListener(listener);
        }
    }
}
