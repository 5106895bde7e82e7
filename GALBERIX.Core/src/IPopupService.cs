/*
 * Declares user dialogs: fixed notices for missing currencies, yes/no and OK prompts in callback
 * and awaitable forms, error display, custom popup view models, a tutorial popup and toasts. Ten
 * of the methods take a Character, which defaults to Character.Coach when omitted.
 */
using System;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
	public interface IPopupService
	{
		void DisplayNoGTStars();

		void DisplayNoMoney();

		void DisplayNoMedipacks();

		/// <summary>
		/// This short overload has no No callback and no Character; use the longer overload to
		/// react to No.
		/// </summary>
		void ShowYesNoMessage(string title, string message, Action yesEvent);

		void ShowYesNoMessage(string title, string message, string yesText, string noText, Action yesEvent, Action noEvent, Character character = Character.Coach);

		Task<bool> ShowYesNoMessageAsync(string title, string message, Character character = Character.Coach);

		void ShowErrorMessage(string message = "", Character character = Character.Coach);

		Task ShowErrorMessageAsync(string message = "", Character character = Character.Coach);

		/// <summary>
		/// Accepts any IResponseObject, so a service reply can be handed over directly after an
		/// await.
		/// </summary>
		Task ShowErrorIfAny(IResponseObject response, Character character = Character.Coach);

		void ShowOkMessage(string message, Character character = Character.Coach);

		void ShowOkMessage(string title, string message, Character character = Character.Coach);

		void ShowOkMessage(string title, string message, string buttonText, Action buttonAction, Character character = Character.Coach);

		Task ShowOkMessageAsync(string title, string message, Character character = Character.Coach);

		Task ShowOkMessageAsync(string title, string message, string buttonText, Character character = Character.Coach);

		/// <summary>
		/// Works with any BasePopupViewModel subclass and yields a PopupResult once awaited.
		/// </summary>
		Task<PopupResult> ShowPopupAsync<T>(T popupViewModel) where T : BasePopupViewModel;

		object GetTutorialPopup();

		void ShowToast(string message);
	}
}
