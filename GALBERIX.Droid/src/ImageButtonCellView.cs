/*
 * Table cell view with one image button: Update takes an ImageButtonCell, stores its command and
 * parameter, sets the button's background from the cell's image name, and enables the button only
 * when a command is present. Clicks run the stored command if it can execute with the stored
 * parameter. Other cell types leave the previous state untouched.
 */
using System.Windows.Input;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using GALBERIX.Core;
using Android.Views;

namespace GALBERIX.Droid
{
    public class ImageButtonCellView : FrameLayout, ICellView
    {
        /// <summary>
        /// Kept between Update and clicks, so a click runs the command from the most recent
        /// ImageButtonCell.
        /// </summary>
        private ICommand _command;
        private object _commandParameter;
        private Button _button;

        public ImageButtonCellView(Context context)
            : base(context)
        {
            Initialize();
        }

        public ImageButtonCellView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Initialize();
        }

        public ImageButtonCellView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
            Initialize();
        }

        public ImageButtonCellView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Initialize();
        }

        protected ImageButtonCellView(System.IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            Initialize();
        }

        private void Initialize()
        {
            var view = LayoutInflater.From(Context).Inflate(Resource.Layout.CellImageButton, this, true);
            _button = view.FindViewById<Button>(Resource.Id.cellImageButton_button);
            _button.Click += OnClick;
        }

        private void OnClick(object sender, System.EventArgs e)
        {
            // CanExecute is checked on every click, so a command can still refuse while the button
            // is enabled.
            if (_command != null && _command.CanExecute(_commandParameter))
            {
                _command.Execute(_commandParameter);
            }
        }

        public void Update(TableCell tableCell)
        {
            if (tableCell is ImageButtonCell imageButtonCell)
            {
                _command = imageButtonCell.Command;
                _commandParameter = imageButtonCell.CommandParameter;
                _button.SetBackgroundResource(imageButtonCell.ImageName.GetImageId(Context));
                // A cell with a null command still shows its image but cannot be tapped.
                _button.Enabled = _command != null;
            }
        }
    }
}
