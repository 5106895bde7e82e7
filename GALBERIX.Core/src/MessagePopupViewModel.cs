/*
 * Abstract base for message-style popups. It holds notifying Message and ConfirmButtonTitle
 * properties, and subclasses may override its green background.
 */
namespace GALBERIX.Core
{
    public abstract class MessagePopupViewModel : BasePopupViewModel
    {
        private string _message;
        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                Set(ref _message, value);
            }
        }

        private string _confirmButtonTitle;
        public string ConfirmButtonTitle
        {
            get
            {
                return _confirmButtonTitle;
            }
            set
            {
                Set(ref _confirmButtonTitle, value);
            }
        }

        public MessagePopupViewModel()
        {
            // Subclass constructors run after this one, so they can replace the background.
            Background = PopupBackground.Green;
        }
    }
}
