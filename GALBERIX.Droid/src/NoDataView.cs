/*
 * An empty-state panel inflated from its own layout, with a character image, a message and up to
 * two buttons. The properties write straight through to the child views. The button text setters
 * also show or hide each button through HideIfNullOrEmpty. When the panel is created from XML,
 * Initialize reads the message, the button texts and the character index from the NoDataView
 * styleable attributes.
 */
using Android.Content;
using Android.Content.Res;
using Android.Util;
using GALBERIX.Core;
using System;
using System.Text;
using System.Windows.Input;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace GALBERIX.Droid
{
    public class NoDataView : FrameLayout
    {
        private GTImageView _characterImage;
        private TextView _message;
        private GTButton _button1;
        private GTButton _button2;

        private Character _character;

        public Character Character
        {
            get => _character;
            set
            {
                _character = value;
                _characterImage.ImageName = value.GetCharacterImageName();
            }
        }

        public ICommand Command1
        {
            get => _button1.Command;
            set => _button1.Command = value;
        }

        public ICommand Command2
        {
            get => _button2.Command;
            set => _button2.Command = value;
        }

        public string Button1Text
        {
            get => _button1.Title;
            set
            {
                _button1.Title = value;
                // Visibility is recalculated from the new text through HideIfNullOrEmpty every
                // time the text is set.
                _button1.Visibility = value.HideIfNullOrEmpty();
            }
        }

        public string Button2Text
        {
            get => _button2.Title;
            set
            {
                _button2.Title = value;
                _button2.Visibility = value.HideIfNullOrEmpty();
            }
        }

        public string Message
        {
            get => _message.Text;
            set => _message.Text = value;
        }

        public NoDataView(Context context) : base(context)
        {
            Initialize(null);
        }

        public NoDataView(Context context, IAttributeSet attrs) :
            base(context, attrs)
        {
            Initialize(attrs);
        }

        public NoDataView(Context context, IAttributeSet attrs, int defStyle) :
            base(context, attrs, defStyle)
        {
            Initialize(attrs);
        }

        private void Initialize(IAttributeSet attrs)
        {
            var v = LayoutInflater.From(Context).Inflate(Resource.Layout.NoDataView, this, true);

            _characterImage = v.FindViewById<GTImageView>(Resource.Id.NoDataView_image);
            _message = v.FindViewById<TextView>(Resource.Id.NoDataView_message);
            _button1 = v.FindViewById<GTButton>(Resource.Id.NoDataView_button1);
            _button2 = v.FindViewById<GTButton>(Resource.Id.NoDataView_button2);
            // Both buttons stay gone until a button text is assigned.
            _button1.Visibility = ViewStates.Gone;
            _button2.Visibility = ViewStates.Gone;

            if (attrs != null)
            {
                TypedArray a = this.Context.ObtainStyledAttributes(attrs, Resource.Styleable.NoDataView);
                this.Message = a.GetString(Resource.Styleable.NoDataView_message);
                this.Button1Text = a.GetString(Resource.Styleable.NoDataView_buttonText1);
                this.Button2Text = a.GetString(Resource.Styleable.NoDataView_buttonText2);
                // The integer attribute is used as a position in the Character enum's declared
                // values, and defaults to 0, the first one. An index outside that range makes
                // GetValue throw an IndexOutOfRangeException.
                object value = Enum.GetValues(typeof(Character)).GetValue(a.GetInteger(Resource.Styleable.NoDataView_characterImage, 0));
                if (value is Character c)
                {
                    this.Character = c;
                }
                // Returns the TypedArray to the system; it must not be read after this call.
                a.Recycle();
            }
        }
    }
}
