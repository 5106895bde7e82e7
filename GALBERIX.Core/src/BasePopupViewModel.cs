/*
 * Base of the popup view-models. The platform's popup binds to these properties; Close sets
 * CloseResult, which the popup watches to close itself, and the popup calls OnClose before it goes
 * (a view-model that clears IsPossibleToClose there keeps it open).
 */
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public abstract class BasePopupViewModel : NotifyObject
    {
        private string _title;
        private Character _character;
        private PopupBackground _background;
        private PopupSize _size;
        private string _closeMessage;
        private bool _isCloseButtonHidden;
        private bool _isCloseOnShadowEnabled = true;
        private bool _isLoadingVisible;
        private bool _isPossibleToClose = true;
        private bool _isTutorialControlContainer;
        private PopupResult _closeResult;

        public string Title { get => _title; set => Set(ref _title, value); }

        public Character Character { get => _character; set => Set(ref _character, value); }

        public PopupBackground Background { get => _background; set => Set(ref _background, value); }

        public PopupSize Size { get => _size; set => Set(ref _size, value); }

        /// <summary>
        /// What to tell the user when the popup may not be closed yet.
        /// </summary>
        public string CloseMessage { get => _closeMessage; set => Set(ref _closeMessage, value); }

        public bool IsCloseButtonHidden { get => _isCloseButtonHidden; set => Set(ref _isCloseButtonHidden, value); }

        public bool IsCloseOnShadowEnabled { get => _isCloseOnShadowEnabled; set => Set(ref _isCloseOnShadowEnabled, value); }

        /// <summary>
        /// Shows the loading overlay while the popup's first Update runs.
        /// </summary>
        public bool IsLoadingVisible { get => _isLoadingVisible; set => Set(ref _isLoadingVisible, value); }

        public bool IsPossibleToClose { get => _isPossibleToClose; set => Set(ref _isPossibleToClose, value); }

        /// <summary>
        /// The tutorial may highlight controls inside this popup.
        /// </summary>
        public bool IsTutorialControlContainer { get => _isTutorialControlContainer; set => Set(ref _isTutorialControlContainer, value); }

        [NotApply]
        public PopupResult CloseResult { get => _closeResult; private set => Set(ref _closeResult, value); }

        /// <summary>
        /// Asks the popup showing this view-model to close with the given result.
        /// </summary>
        public void Close(PopupResult popupResult)
        {
            CloseResult = popupResult;
        }

        /// <summary>
        /// Loads the popup's data before it is shown.
        /// </summary>
        public virtual Task Update()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Called by the popup when it is about to close.
        /// </summary>
        public virtual void OnClose(PopupResult popupResult)
        {
        }
    }
}
