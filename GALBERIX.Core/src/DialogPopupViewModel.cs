/*
 * Adds a second, cancel button to MessagePopupViewModel, whose title and style the caller sets.
 * Both properties notify through Set, so the bound popup updates. An unset CancelButtonType is
 * ButtonType.None, the enum's first member.
 */
namespace GALBERIX.Core
{
    /// <summary>
    /// A message with a yes/no choice.
    /// </summary>
    public class DialogPopupViewModel : MessagePopupViewModel
    {
        private string _cancelButtonTitle;
        public string CancelButtonTitle
        {
            get
            {
                return _cancelButtonTitle;
            }
            set
            {
                Set(ref _cancelButtonTitle, value);
            }
        }

        private ButtonType _cancelButtonType;
        public ButtonType CancelButtonType
        {
            get
            {
                return _cancelButtonType;
            }
            set
            {
                Set(ref _cancelButtonType, value);
            }
        }
    }
}
