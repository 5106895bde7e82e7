/*
 * Table cell view that hosts a single GTButton and copies a ButtonCell's title, type, value,
 * command, parameter and text color onto it in Update. Cells of any other type are ignored, so the
 * button keeps whatever it showed before.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    public class ButtonCellView : Android.Widget.FrameLayout, ICellView
    {
        private GTButton _button;

        public ButtonCellView(Context context)
            : base(context)
        {
            Initialize();
        }

        public ButtonCellView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Initialize();
        }

        public ButtonCellView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
            Initialize();
        }

        public ButtonCellView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Initialize();
        }

        protected ButtonCellView(System.IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            Initialize();
        }

        private void Initialize()
        {
            var view = ChildCount > 0 ? this : LayoutInflater.From(Context).Inflate(Resource.Layout.CellButton, this, true);
            _button = view.FindViewById<GTButton>(Resource.Id.cellButton_button);
        }

        public void Update(TableCell tableCell)
        {
            if (tableCell is ButtonCell buttonCell)
            {
                _button.Title = buttonCell.Title;
                // Setting ButtonType resets the button's premium state and background, so the type
                // decides the styling even if it was set differently before.
                _button.ButtonType = buttonCell.ButtonType;
                _button.Value = buttonCell.Value;
                _button.Command = buttonCell.Command;
                _button.CommandParameter = buttonCell.CommandParameter;
                // The cell's color value is converted against this view's Context before it
                // reaches the title label.
                _button.TextColor = buttonCell.TextColor.ToColor(Context);
            }
        }
    }
}
