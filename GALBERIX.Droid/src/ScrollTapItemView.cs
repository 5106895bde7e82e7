/*
 * Item of a horizontal picking strip (shirt numbers, countries): an image with the number or name
 * under it. Clicked marks the picked item.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace GALBERIX.Droid
{
    public class ScrollTapItemView : LinearLayout
    {
        GTImageView _image;
        TextView _text;
        bool _clicked;
        int _number;
        string _name;

        #region Constructors
        public ScrollTapItemView(Context context) : base(context)
        {
            Initialize();
        }

        public ScrollTapItemView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        protected ScrollTapItemView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Initialize();
        }
        #endregion

        void Initialize()
        {
            Orientation = Orientation.Vertical;
            Clickable = true;
            _image = new GTImageView(Context);
            _text = new TextView(Context) { Gravity = GravityFlags.Center };
            AddView(_image);
            AddView(_text);
        }

        /// <summary>
        /// Whether this item is the picked one; a picked item shows as selected.
        /// </summary>
        public bool Clicked
        {
            get => _clicked;
            set
            {
                _clicked = value;
                Selected = value;
            }
        }

        /// <summary>
        /// Name of the drawable shown.
        /// </summary>
        public string Image
        {
            get => _image.ImageName;
            set => _image.ImageName = value;
        }

        public int Number
        {
            get => _number;
            set
            {
                _number = value;
                _text.Text = value.ToString();
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                _text.Text = value;
            }
        }
    }
}
