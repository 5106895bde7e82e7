/*
 * A frame layout that inflates a message layout with a time field and a text field, then copies
 * two properties onto them. Time is shown as the number followed by an apostrophe, so 45 shows as
 * 45'. Every constructor calls Initialize, so the text views exist before any setter writes to
 * them. IsHome and MHeight only store their values.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace GALBERIX.Droid
{
    public class LadderMessageView : FrameLayout
    {
        private int _time;
        private string _text;
        private bool _isHome;

        private TextView _messageTime;
        private TextView _messageText;

        public int Time
        {
            get { return _time; }
            set
            {
                _time = value;
                // Setters write to the child views at once, which relies on Initialize having
                // assigned them in the constructor.
                _messageTime.Text = _time + "'";
            }
        }

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                _messageText.Text = _text;
            }
        }

        public bool IsHome
        {
            get { return _isHome; }
            set { _isHome = value; }
        }

        public int MHeight { get; set; }

        public LadderMessageView(Context context) : base(context)
        {
            Initialize();
        }

        public LadderMessageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public LadderMessageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Initialize();
        }

        public LadderMessageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Initialize();
        }

        /// <summary>
        /// Xamarin calls this constructor when it wraps an existing Java peer; it inflates the
        /// children too, so the setters still work.
        /// </summary>
        protected LadderMessageView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Initialize();
        }

        private void Initialize()
        {
            // With attach set to true, Inflate returns this frame itself. The lookups below
            // therefore search the newly added children.
            var view = LayoutInflater.From(Context).Inflate(Resource.Layout.LadderMessageView, this, true);
            _messageTime = view.FindViewById<TextView>(Resource.Id.MessageTime);
            _messageText = view.FindViewById<TextView>(Resource.Id.MessageText);
        }
    }
}
