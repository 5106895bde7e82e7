/*
 * A frame layout that inflates the SkillView layout into itself and exposes Text and ImageName.
 * Each property is stored in a field and written straight into the matching child view.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    public class SkillView : FrameLayout
    {
        string _text;
        string _imageName;

        TextView _textView;
        GTImageView _imageView;

        #region Constructor

        public SkillView(Context context) : base(context)
        {
            Initialize();
        }

        public SkillView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public SkillView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The setters write to _textView and _imageView, which are assigned in Initialize. Each
        /// constructor calls Initialize before any property can be set.
        /// </summary>
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
                _textView.Text = _text;
            }
        }

        public string ImageName
        {
            get { return _imageName; }
            set
            {
                _imageName = value;
                _imageView.ImageName = _imageName;
            }
        }

        #endregion

        void Initialize()
        {
            // Inflating with this as the root and attachToRoot set to true makes the layout a
            // child of this view, so the following FindViewById calls search it.
            LayoutInflater.From(Context).Inflate(Resource.Layout.SkillView, this, true);
            _imageView = FindViewById<GTImageView>(Resource.Id.packItemImage);
            _textView = FindViewById<TextView>(Resource.Id.mainSkillText);
        }
    }
}
