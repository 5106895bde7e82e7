/*
 * Popup for editing account details. It keeps its submit button state in step with the input:
 * whenever Login, Email, Password or RePassword changes, OnPropertyChanged recomputes
 * IsButtonEnabled from GetIsButtonEnabled. The login must be at least 3 characters and not blank.
 * A password is optional, but if one is given it must be at least 4 characters and match the
 * repeat.
 */
namespace GALBERIX.Core
{
    public class UserDataPopupViewModel : BasePopupViewModel
    {
        /// <summary>
        /// Minimum login length, in characters.
        /// </summary>
        private const int MinManagerLength = 3;
        /// <summary>
        /// Minimum length of a non-empty password.
        /// </summary>
        private const int MinPasswordLength = 4;

        private string _login;
        public string Login
        {
            get
            {
                return _login;
            }
            set
            {
                Set(ref _login, value);
            }
        }

        private string _email;
        public string Email
        {
            get
            {
                return _email;
            }
            set
            {
                Set(ref _email, value);
            }
        }

        private string _password;
        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                Set(ref _password, value);
            }
        }

        private string _rePassword;
        public string RePassword
        {
            get
            {
                return _rePassword;
            }
            set
            {
                Set(ref _rePassword, value);
            }
        }


        private bool _isButtonEnabled;
        public bool IsButtonEnabled
        {
            get
            {
                return _isButtonEnabled;
            }
            set
            {
                Set(ref _isButtonEnabled, value);
            }
        }


        public UserDataPopupViewModel()
        {
            Title = "UpdateAccount".Translate();
            Size = PopupSize.Medium;
            Background = PopupBackground.Green;
        }

        /// <summary>
        /// Login "ab" fails, and so does three spaces, because blank logins are rejected before the
        /// length check. Password "abcd" with RePassword "abce" fails. An empty password passes
        /// whatever RePassword holds.
        /// </summary>
        private bool GetIsButtonEnabled()
        {
            var isLoginValidated = !string.IsNullOrWhiteSpace(Login) && Login.Length >= MinManagerLength;
            var isPasswordValidated = string.IsNullOrEmpty(Password) || (Password.Length >= MinPasswordLength && Password == RePassword);
            return isLoginValidated && isPasswordValidated;
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            // Email triggers a recompute but is not checked by GetIsButtonEnabled.
            // IsButtonEnabled's own notification is not in this list, so setting it does not
            // re-enter the check.
            if (propertyName == nameof(Login) || propertyName == nameof(Email) || propertyName == nameof(Password) || propertyName == nameof(RePassword))
            {
                IsButtonEnabled = GetIsButtonEnabled();
            }
        }
    }
}
