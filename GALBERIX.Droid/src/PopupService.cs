/*
 * Implements IPopupService on the main activity. Every message variant builds an
 * InfoPopupViewModel or DialogPopupViewModel and goes through ShowPopupAsync, which finds the
 * popup view registered for the model type, binds and updates it, adds it to the activity and
 * awaits its result. Info popups run their optional callback only on Done, while dialogs run the
 * yes action on Done and the no action on Canceled. Methods without Async start the popup and
 * return at once; the Async ones let callers await the result. A popup flagged as tutorial
 * container can be read through GetTutorialPopup while it is shown.
 */
using Android.Widget;
using GALBERIX.Core;
using System;
using System.Threading.Tasks;
using GTAndroid = GALBERIX.Droid.MainActivity;

namespace GALBERIX.Droid
{
    public class PopupService : IPopupService
    {
        readonly GTAndroid _mainActivity;

        /// <summary>
        /// Expression-bodied, so each text is translated on every access rather than once at
        /// construction.
        /// </summary>
        string TextInfo => "Info".Translate();
        string TextOk => "Ok".Translate();
        string TextOops => "Oops".Translate();
        string TextNoGTStars => "NoGTStarsMessage".Translate();
        string TextBuyGTStars => "Stars".Translate();
        string TextNoMedipacks => "NoMedipacksMessage".Translate();
        string TextBuyMedipacks => "BuyMedipacks".Translate();
        string TextNoMoney => "NoMoneyMessage".Translate();
        string TextErrorMessage => "ErrorMessage".Translate();
        string TextYes => "Yes".Translate();
        string TextNo => "No".Translate();

        IShell _shell;
        /// <summary>
        /// Resolved lazily on first use rather than in the constructor.
        /// </summary>
        IShell Shell => _shell ?? (_shell = ComponentFactory.Resolve<IShell>());

        ViewManager _viewManager;
        ViewManager ViewManager => _viewManager ?? (_viewManager = ComponentFactory.Resolve<ViewManager>());

        public PopupService(GTAndroid mainActivity)
        {
            _mainActivity = mainActivity;
        }

        public void DisplayNoGTStars()
        {
            // Here the confirm button carries the buy text and opens the shop on the stars tab,
            // while the Ok cancel button uses the Primary style instead of the default
            // Transparent.
            ShowDialogPopup(TextOops, TextNoGTStars, TextBuyGTStars, TextOk, () => GoToShop((int)ShopTab.Gtstars), null, default(Character), ButtonType.Primary).FireAndForgetSafeAsync();
        }

        public void DisplayNoMedipacks()
        {
            ShowDialogPopup(TextOops, TextNoMedipacks, TextBuyMedipacks, TextOk, () => GoToShop((int)ShopTab.BattleBoosters), null, default(Character), ButtonType.Primary).FireAndForgetSafeAsync();
        }

        public void DisplayNoMoney()
        {
            ShowInfoPopup(TextOops, TextNoMoney, null, default(Character)).FireAndForgetSafeAsync();
        }

        public async Task ShowErrorIfAny(IResponseObject response, Character character = Character.NotSpecified)
        {
            // No popup appears for a null response, an OK status or ExceptionOccurred; any other
            // status shows the response's own error message.
            if (response != null && response.Status != ResponseStatus.OK && response.Status != ResponseStatus.ExceptionOccurred)
            {
                await ShowInfoPopup(TextOops, response.ErrorMessage, null, character);
            }
        }

        public void ShowErrorMessage(string message = "", Character character = Character.NotSpecified)
        {
            ShowErrorMessageAsync(message, character).FireAndForgetSafeAsync();
        }

        public async Task ShowErrorMessageAsync(string message = "", Character character = Character.NotSpecified)
        {
            // Null or empty falls back to the generic translated error text.
            if (string.IsNullOrEmpty(message))
            {
                message = TextErrorMessage;
            }

            await ShowInfoPopup(TextOops, message, null, character);
        }

        public void ShowOkMessage(string message, Character character = Character.NotSpecified)
        {
            ShowOkMessage(TextInfo, message, character);
        }

        public void ShowOkMessage(string title, string message, Character character = Character.NotSpecified)
        {
            ShowInfoPopup(title, message, null, character).FireAndForgetSafeAsync();
        }

        public void ShowOkMessage(string title, string message, string buttonText, Action buttonAction, Character character = Character.NotSpecified)
        {
            // The button action runs only if the popup closes with Done.
            ShowInfoPopup(title, message, buttonText, character, buttonAction).FireAndForgetSafeAsync();
        }

        public async Task ShowOkMessageAsync(string title, string message, Character character = Character.NotSpecified)
        {
            // Passes the Ok text explicitly, which matches the default ShowInfoPopup would pick
            // anyway.
            await ShowInfoPopup(title, message, TextOk, character);
        }

        public async Task ShowOkMessageAsync(string title, string message, string buttonText, Character character = Character.NotSpecified)
        {
            await ShowInfoPopup(title, message, buttonText, character);
        }

        public void ShowYesNoMessage(string title, string message, Action yesEvent)
        {
            ShowYesNoMessage(title, message, TextYes, TextNo, yesEvent, null);
        }

        public void ShowYesNoMessage(string title, string message, string yesText, string noText, Action yesEvent, Action noEvent, Character character = Character.NotSpecified)
        {
            ShowDialogPopup(title, message, yesText, noText, yesEvent, noEvent, character).FireAndForgetSafeAsync();
        }

        public async Task<bool> ShowYesNoMessageAsync(string title, string message, Character character = Character.NotSpecified)
        {
            // True only on Done; Canceled and Closed both give false.
            return await ShowDialogPopup(title, message, TextYes, TextNo, null, null, character) == PopupResult.Done;
        }

        public async Task<PopupResult> ShowPopupAsync<T>(T popupViewModel) where T : BasePopupViewModel
        {
            // If no view is registered for the model type, or the created view is not a
            // BasePopup<T>, the method returns Closed without showing anything.
            var viewType = ViewManager.GetViewType(typeof(T));
            if (viewType != null)
            {
                if (popupViewModel.IsLoadingVisible)
                {
                    Shell.StartProgress();
                }

                // The view type must have a constructor that takes the main activity.
                var popup = Activator.CreateInstance(viewType, _mainActivity) as BasePopup<T>;

                if (popup != null)
                {
                    if (popupViewModel.IsTutorialControlContainer)
                    {
                        SetTutorialPopup(popup);
                    }

                    // Order matters: bind first, await the model's Update, then apply bindings, so
                    // the popup is filled before it is added and shown.
                    popup.SetBindingContext(popupViewModel);
                    await popupViewModel.Update();
                    popupViewModel.ApplyBinding();

                    // Called whether or not IsLoadingVisible started the progress.
                    Shell.StopProgress();

                    _mainActivity.AddView(popup);

                    var popupResult = await popup.Show();

                    // The tutorial reference is cleared only after Show completes, so it covers
                    // the popup's whole visible life.
                    if (popupViewModel.IsTutorialControlContainer)
                    {
                        ClearTutorialPopup();
                    }

                    return popupResult;
                }
            }

            return PopupResult.Closed;
        }

        void SetTutorialPopup(Android.Views.View popup)
        {
            _currentTutorialPopup = popup;
        }

        void ClearTutorialPopup()
        {
            _currentTutorialPopup = null;
        }

        /// <summary>
        /// Holds the tutorial popup only between SetTutorialPopup and ClearTutorialPopup inside
        /// ShowPopupAsync, and is null otherwise.
        /// </summary>
        Android.Views.View _currentTutorialPopup;
        public object GetTutorialPopup()
        {
            return _currentTutorialPopup;
        }

        public void ShowToast(string message)
        {
            // A short toast on the main activity, with no popup view model involved.
            Toast
                .MakeText(_mainActivity, message, ToastLength.Short)
                .Show();
        }

        async Task<PopupResult> ShowInfoPopup(string title, string message, string buttonText = null, Character character = Character.NotSpecified, Action buttonCallback = null)
        {
            var popupViewModel = new InfoPopupViewModel
            {
                Title = title,
                Message = message,
                ConfirmButtonTitle = string.IsNullOrEmpty(buttonText) ? TextOk : buttonText,
                Character = character
            };

            var popupResult = await ShowPopupAsync(popupViewModel);
            if (popupResult == PopupResult.Done)
            {
                buttonCallback?.Invoke();
            }

            return popupResult;
        }

        async Task<PopupResult> ShowDialogPopup(string title, string message, string yesText, string noText, Action yesEvent, Action noEvent, Character character = Character.NotSpecified, ButtonType noButtonType = ButtonType.Transparent)
        {
            var popupViewModel = new DialogPopupViewModel
            {
                Title = title,
                Message = message,
                ConfirmButtonTitle = yesText,
                CancelButtonTitle = noText,
                CancelButtonType = noButtonType,
                Character = character
            };

            var popupResult = await ShowPopupAsync(popupViewModel);

            // Any other result, such as Closed, runs neither action.
            if (popupResult == PopupResult.Canceled)
            {
                noEvent?.Invoke();
            }
            else if (popupResult == PopupResult.Done)
            {
                yesEvent?.Invoke();
            }

            return popupResult;
        }

        void GoToShop(int tabIndex)
        {
            // The tab index is passed to the shop screen as a navigation argument.
            ComponentFactory.Resolve<INavigationService>().NavigateTo(ScreenIdentifier.Shop, tabIndex);
        }
    }
}
