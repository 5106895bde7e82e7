/*
 * Composite button with a title, an optional value label and a premium star, styled by IsPremium
 * and ButtonType. Each setter applies its part at once: Title and Value call Update to refresh the
 * labels, IsPremium switches background, star and value color, and ButtonType chooses IsPremium or
 * one of the fixed backgrounds. SetBackground does nothing when CustomBackground is set, leaving
 * the background given in layout. XML attributes are read once in Initialize, and clicks run the
 * bound command and report the Tag to the tutorial manager.
 */
using Android.OS;
using Android.Util;
using GALBERIX.Core;
using System;
using System.Windows.Input;
using AndroidColor = Android.Graphics.Color;

namespace GALBERIX.Droid
{
    public class GTButton : Android.Widget.FrameLayout
    {
        private Android.Widget.TextView _titleLabel;
        private Android.Widget.TextView _valueLabel;
        private Android.Widget.ImageView _starImage;

        private int _value;

        private bool _ispremium;

        private ButtonType _buttonType;

        private string _title;

        public int Value
        {
            get => _value;
            set
            {
                _value = value;
                Update();
            }
        }
        public bool IsPremium
        {
            get => _ispremium;
            set
            {
                _ispremium = value;
                // Premium uses the premium coin background, anything else the active-button
                // background, both subject to CustomBackground.
                SetBackground(_ispremium ? Resource.Drawable.bgPremiumCoin : Resource.Drawable.bg_active_button);
                // The star is shown whenever premium, even with a zero Value; Update hides it
                // again the next time it runs with Value at 0 or less.
                _starImage.Visibility = _ispremium.ToVisibility();

                _valueLabel.SetTextColor((_ispremium ? Resource.Color.white : Resource.Color.white40).ToColor(Context));
                if (Value > 0)
                    _valueLabel.Text = (_ispremium ? string.Empty : "€") + Value.ToShortValue();
            }
        }

        public ButtonType ButtonType
        {
            get => _buttonType;
            set
            {
                _buttonType = value;

                if (_buttonType == ButtonType.Premium)
                {
                    IsPremium = true;
                }
                else
                {
                    IsPremium = false;

                    int id = 0;
                    switch (_buttonType)
                    {
                        // Standard keeps the active background that IsPremium = false has just
                        // set.
                        case ButtonType.Standart: return;
                        case ButtonType.Inactive: id = Resource.Drawable.bg_inactive_button; break;
                        case ButtonType.Cancel: id = Resource.Drawable.bg_error_button; break;
                    }

                    // A type not listed above leaves id at 0, and background resource 0 removes
                    // the background.
                    SetBackground(id);
                }
            }
        }

        public AndroidColor TextColor
        {
            // Write-only, and it colors only the title label.
            set { _titleLabel.SetTextColor(value); }
        }

        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                Update();
            }
        }

        public bool CustomBackground { get; set; }
        public ICommand Command { get; set; }
        public object CommandParameter { get; set; }

        public GTButton(Android.Content.Context context)
            : base(context)
        {
            Initialize(null);
        }

        public GTButton(Android.Content.Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Initialize(attrs);
        }

        public GTButton(Android.Content.Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            Initialize(attrs);
        }

        private void Initialize(IAttributeSet attrs)
        {
            var view = Android.Views.LayoutInflater.From(Context).Inflate(Resource.Layout.Button, this, true);
            _titleLabel = view.FindViewById<Android.Widget.TextView>(Resource.Id.button_titleLabel);
            _valueLabel = view.FindViewById<Android.Widget.TextView>(Resource.Id.button_valueLabel);
            _starImage = view.FindViewById<Android.Widget.ImageView>(Resource.Id.button_starImageView);
            if (attrs != null)
            {
                var typedArray = Context.ObtainStyledAttributes(attrs, Resource.Styleable.GTButton);

                // CustomBackground is read first so the IsPremium and ButtonType setters that
                // follow already respect it.
                CustomBackground = typedArray.GetBoolean(Resource.Styleable.GTButton_customBackground, false);
                IsPremium = typedArray.GetBoolean(Resource.Styleable.GTButton_isPremium, false);
                Title = typedArray.GetString(Resource.Styleable.GTButton_title);
                Value = typedArray.GetInteger(Resource.Styleable.GTButton_value, 0);
                ButtonType type = (ButtonType)typedArray.GetInteger(Resource.Styleable.GTButton_buttonType, 0);
                // The None type is skipped, so the background chosen by IsPremium stays.
                if (type != ButtonType.None)
                {
                    ButtonType = type;
                }

                typedArray.Recycle();
            }

            Update();
            Click += OnClick;
            this.SetSoundEffect(Sounds.Button);
        }

        private void SetBackground(int id)
        {
            if (CustomBackground) return;

            SetBackgroundResource(id);
        }

        new void Update()
        {
            _titleLabel.Text = Title;
            // Zero or negative values hide both value and star; for example Value 0 shows the
            // title alone.
            if (Value <= 0)
            {
                _valueLabel.Visibility = Android.Views.ViewStates.Gone;
                _starImage.Visibility = Android.Views.ViewStates.Gone;
                return;
            }

            _starImage.Visibility = IsPremium.ToVisibility();
            _valueLabel.Visibility = Android.Views.ViewStates.Visible;

            // Non-premium values get a euro sign prefix; premium values get none and rely on the
            // star.
            _valueLabel.Text = (IsPremium ? string.Empty : "€") + Value.ToShortValue();
        }

        void OnClick(object sender, EventArgs e)
        {
            if (Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }

            // The Tag holds the tutorial control id, as ComboBox's TutorialControlId stores it;
            // the tutorial is notified even when no command ran.
            var controlName = Tag?.ToString();
            if (!string.IsNullOrEmpty(controlName))
            {
                TutorialManager.Instance.ControlActivated(controlName);
            }
        }
    }
}
