/*
 * Image view whose picture can be set by resource id, image name, team logo name or jersey name,
 * each turned into a drawable id and applied by SetImage. SetImage also stores that id in
 * ImageResource and, with AutoHideNoImage on, hides the view when there is no image. An optional
 * command runs on click, after which the Tag is reported to the tutorial manager.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Util;
using GALBERIX.Core;
using Android.Widget;
using ImageView = Android.Widget.ImageView;
using System.Windows.Input;

namespace GALBERIX.Droid
{
    public class GTImageView : ImageView
    {
        #region Constructors
        public GTImageView(Context context)
            : base(context)
        {
            Initialize(null);
        }

        public GTImageView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Initialize(attrs);
        }

        public GTImageView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            Initialize(attrs);
        }
        #endregion

        private int _imageResource;
        private string _imageName;
        private string _teamLogo;
        private string _trikot;
        private bool _autoHideNoImage;
        private ICommand _command;

        #region Properties
        public int ImageResource
        {
            get => _imageResource;
            set
            {
                _imageResource = value;
                SetImage(value);
            }
        }

        public string ImageName
        {
            get => _imageName;
            set
            {
                _imageName = value;
                // The name is stored as given, while ImageResource receives the resolved id.
                SetImage(value.GetImageId(Context));
            }
        }

        public string TeamLogo
        {
            get => _teamLogo;
            set
            {
                _teamLogo = value;
                SetImage(value.GetTeamLogoId(Context));
            }
        }

        public string Trikot
        {
            get => _trikot;
            set
            {
                _trikot = value;
                SetImage(value.GetTrikotId(Context));
            }
        }

        public bool AutoHideNoImage
        {
            get => _autoHideNoImage;
            set
            {
                _autoHideNoImage = value;
                // Reapplies the current image so visibility matches the new setting right away.
                SetImage(ImageResource);
            }
        }

        public ICommand Command
        {
            get => _command;
            set
            {
                _command = value;
                // Removing first keeps the handler attached at most once however often Command is
                // set; a null command leaves it detached.
                Click -= ExecuteCommand;
                if (_command != null)
                {
                    Click += ExecuteCommand;
                }
            }
        }
        #endregion

        private void Initialize(IAttributeSet attrs)
        {
            if (attrs != null)
            {
                var typedArray = Context.ObtainStyledAttributes(attrs, Resource.Styleable.GTImageView);
                _autoHideNoImage = typedArray.GetBoolean(Resource.Styleable.GTImageView_autoHideNoImage, false);
                if (_autoHideNoImage)
                {
                    Visibility = (Drawable != null).ToVisibility();
                }
                typedArray.Recycle();
            }
        }

        private void ExecuteCommand(object sender, EventArgs e)
        {
            // The command always receives a null parameter.
            if (Command != null && Command.CanExecute(null))
            {
                Command.Execute(null);
            }

            var controlName = Tag?.ToString();
            if (!string.IsNullOrEmpty(controlName))
            {
                TutorialManager.Instance.ControlActivated(controlName);
            }
        }

        private void SetImage(int id)
        {
            // Keeps ImageResource in step with whichever setter supplied the id.
            _imageResource = id;
            if (AutoHideNoImage)
            {
                // An id of 0 or less hides the view and a positive id shows it; visibility changes
                // only while AutoHideNoImage is on.
                Visibility = (id > 0).ToVisibility();
            }
            SetImageResource(id);
        }
    }
}
