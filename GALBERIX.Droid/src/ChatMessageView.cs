/*
 * Displays one chat message by inflating the chat_message layout and pushing each property value
 * straight into its child views as it is set. IsMine and IsAdmin both rerun Update, which picks
 * the name and text styling from the current pair. Header shows or hides a header line and moves a
 * horizontal guideline to make room for it, and IsNewPlayerMessage shows or hides the logo and
 * name. Touching the logo or name runs TapCommand.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using GALBERIX.Core;
using System;
using System.Windows.Input;
using GTDroid = GALBERIX.Droid.Resource;

namespace GALBERIX.Droid
{
    public class ChatMessageView : FrameLayout
    {
        ImageView _logoView;
        TextView _nameView;
        TextView _textView;
        TextView _timeView;
        TextView _headerView;
        Guideline _horGuideLine;

        /// <summary>
        /// Run with a null parameter when the logo or name is tapped; nothing happens while it is
        /// null.
        /// </summary>
        public ICommand TapCommand { get; set; }

        string _logo;
        public string Logo
        {
            set
            {
                _logo = value;
                // The string is mapped to a drawable resource id by GetTeamLogoId for display,
                // while the stored value stays the raw string.
                _logoView.SetImageResource(_logo.GetTeamLogoId(Context));
            }
            get => _logo;
        }

        string _name;
        public string Name
        {
            set
            {
                _name = value;
                _nameView.Text = _name;
            }
            get => _name;
        }

        string _text;
        public string Text
        {
            set
            {
                _text = value;
                _textView.Text = _text;
            }
            get => _text;
        }

        string _time;
        public string Time
        {
            set
            {
                _time = value;
                // Only the local time of day is shown, and the raw string is kept as is for the
                // getter.
                _timeView.Text = _time.ParseToDate().ToLocalTime().ToShortTimeString();
            }
            get => _time;
        }

        bool _isNewPlayerMessage;
        public bool IsNewPlayerMessage
        {
            set
            {
                _isNewPlayerMessage = value;

                // Gone rather than invisible, so a hidden logo and name take no space in the
                // layout.
                if (!_isNewPlayerMessage)
                {
                    _logoView.Visibility = ViewStates.Gone;
                    _nameView.Visibility = ViewStates.Gone;
                }
                else
                {
                    _logoView.Visibility = ViewStates.Visible;
                    _nameView.Visibility = ViewStates.Visible;
                }
            }
            get => _isNewPlayerMessage;
        }

        bool _isMine;
        public bool IsMine { get => _isMine; set { _isMine = value; Update(); } }

        bool _isAdmin;
        public bool IsAdmin { get => _isAdmin; set { _isAdmin = value; Update(); } }

        string _header;
        public string Header
        {
            set
            {
                _header = value;
                // Only the exact empty string hides the header; a null value takes the visible
                // branch.
                if (_header != "")
                {
                    _headerView.Text = _header;
                    // SetGuidelineBegin takes pixels: 60 leaves room above for the header, and 8
                    // keeps a small gap without it.
                    _horGuideLine.SetGuidelineBegin(60);
                    _headerView.Visibility = ViewStates.Visible;
                }
                else
                {
                    _horGuideLine.SetGuidelineBegin(8);
                    _headerView.Visibility = ViewStates.Gone;
                }
            }
            get => _header;
        }

        public ChatMessageView(Context context) : base(context)
        {
            Initialize();
        }

        public ChatMessageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public ChatMessageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Initialize();
        }

        public ChatMessageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Initialize();
        }

        protected ChatMessageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Initialize();
        }

        void Initialize()
        {
            // Every constructor, including the one taking a Java reference, calls this, so the
            // child view fields are set before any property setter runs.
            var inflater = LayoutInflater.FromContext(Context);
            var view = inflater.Inflate(Resource.Layout.chat_message, this, true);

            _logoView = view.FindViewById<ImageView>(Resource.Id.logoImageView);
            _nameView = view.FindViewById<TextView>(Resource.Id.nameTextView);
            _textView = view.FindViewById<TextView>(Resource.Id.textView);
            _timeView = view.FindViewById<TextView>(Resource.Id.timeTextView);

            _headerView = view.FindViewById<TextView>(Resource.Id.headerTextView);
            _horGuideLine = view.FindViewById<Guideline>(Resource.Id.hor_guide_line);

            var listener = new TouchListener { Command = new Command(OnLogoTapped) };
            // One listener instance serves both views, so a tap on either reaches OnLogoTapped.
            _logoView.SetOnTouchListener(listener);
            _nameView.SetOnTouchListener(listener);
        }

        void Update()
        {
            // IsMine is checked first, so a message that is both mine and admin gets the cyan
            // normal style, not the orange bold one.
            if (IsMine)
            {
                _nameView.SetTextColor(GTDroid.Color.cyan.ToColor(Context));
                // Each branch sets the typeface style explicitly, so switching back from the bold
                // admin style returns the text to normal.
                _textView.SetTypeface(_textView.Typeface, TypefaceStyle.Normal);
                _textView.SetTextColor(Color.White);
            }
            else if (IsAdmin)
            {
                _nameView.SetTextColor(GTDroid.Color.light_orange.ToColor(Context));
                _textView.SetTypeface(_textView.Typeface, TypefaceStyle.Bold);
                _textView.SetTextColor(GTDroid.Color.light_orange.ToColor(Context));
            }
            else
            {
                _nameView.SetTextColor(GTDroid.Color.light_gray.ToColor(Context));
                _textView.SetTypeface(_textView.Typeface, TypefaceStyle.Normal);
                _textView.SetTextColor(Color.White);
            }
        }

        void OnLogoTapped()
        {
            TapCommand?.Execute(null);
        }
    }
}
