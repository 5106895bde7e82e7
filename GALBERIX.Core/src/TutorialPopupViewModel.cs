/*
 * A message popup used in two ways: to present a reward product, or to show one tutorial step. The
 * product constructor turns off tutorial handling, so OnClose then returns at once. For a tutorial
 * step, OnClose decides whether the popup may close. A Done result finishes the step through the
 * tutorial manager's command, and a Canceled result simply allows closing. Any other result blocks
 * closing and asks the manager to skip the tutorial, closing as Canceled only if that succeeds.
 */
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public class TutorialPopupViewModel : MessagePopupViewModel
    {
        private int _bonusMoney;
        public int BonusMoney
        {
            get
            {
                return _bonusMoney;
            }
            set
            {
                Set(ref _bonusMoney, value);
            }
        }

        private int _bonusStars;
        public int BonusStars
        {
            get
            {
                return _bonusStars;
            }
            set
            {
                Set(ref _bonusStars, value);
            }
        }

        private int _bonusMedipacks;
        public int BonusMedipacks
        {
            get
            {
                return _bonusMedipacks;
            }
            set
            {
                Set(ref _bonusMedipacks, value);
            }
        }

        /// <summary>
        /// True by default, so only the tutorial-step constructor leaves tutorial handling in
        /// OnClose active.
        /// </summary>
        private bool _isForTutorial = true;

        public TutorialPopupViewModel(string title, string message, ProductData product)
        {
            // Reward popups need no tutorial handling in OnClose.
            _isForTutorial = false;

            Background = PopupBackground.Green;
            Title = title;
            Message = message;
            Character = Character.AnnaCheer;
            BonusMoney = product.Money;
            BonusStars = product.GTStars;
            BonusMedipacks = product.Medipacks;
            ConfirmButtonTitle = "Ok".Translate();
        }

        public TutorialPopupViewModel(TutorialStep tutorialStep)
        {
            // Tutorial steps cannot be dismissed by tapping the shadow.
            IsCloseOnShadowEnabled = false;

            Background = PopupBackground.Blue;
            Title = tutorialStep.Title;
            Message = tutorialStep.Message;
            Character = GetCharacter(tutorialStep.CharacterID);
            BonusMoney = tutorialStep.RewardMoney;
            BonusStars = tutorialStep.RewardStars;
            // A step with no next topic is the last one, so its button reads Finish instead of
            // Next.
            ConfirmButtonTitle = string.IsNullOrEmpty(tutorialStep.NextTopicID) ? "Finish".Translate() : "Next".Translate();
            // Steps that cannot be skipped hide the close button, leaving only the confirm button.
            if (!tutorialStep.CanSkip)
            {
                IsCloseButtonHidden = true;
            }
        }

        public override void OnClose(PopupResult popupResult)
        {
            if (!_isForTutorial)
            {
                return;
            }

            if (popupResult == PopupResult.Done)
            {
                // The finish command is run only if it exists and reports it can execute; closing
                // is allowed either way.
                var command = TutorialManager.Instance.FinishTutorialStepCommand;
                if (command != null && command.CanExecute(null))
                {
                    command.Execute(null);
                }
                IsPossibleToClose = true;
                return;
            }
            if (popupResult == PopupResult.Canceled)
            {
                IsPossibleToClose = true;
                return;
            }

            // Any result other than Done or Canceled keeps the popup open while the skip request
            // runs in the background.
            IsPossibleToClose = false;
            ClosePopupTask().FireAndForgetSafeAsync();
        }


        private async Task ClosePopupTask()
        {
            // Closing with Canceled happens only when the manager confirms the skip; otherwise the
            // popup stays open.
            if (await TutorialManager.Instance.TrySkipTutorial())
            {
                Close(PopupResult.Canceled);
            }
        }

        /// <summary>
        /// Maps a step's character ID to the character shown. Unknown or null IDs fall back to the
        /// neutral coach.
        /// </summary>
        private Character GetCharacter(string characterId)
        {
            switch (characterId)
            {
                case "anna_neutral":
                    return Character.Anna;
                case "anna_cheer":
                    return Character.AnnaCheer;
                case "anna_point":
                    return Character.AnnaPoint;
                case "scout_neutral":
                    return Character.Scout;
                case "scout_cheer":
                    return Character.ScoutCheer;
                case "scout_point":
                    return Character.ScoutPoint;
                case "coach_cheer":
                    return Character.CoachCheer;
                case "coach_point":
                    return Character.CoachPoint;
                default:
                    return Character.Coach;
            }
        }
    }
}
