/*
 * Message popup that differs from its base only in using an orange background.
 */
namespace GALBERIX.Core
{
    public class StarterPackagePopupViewModel : MessagePopupViewModel
    {
        public StarterPackagePopupViewModel()
        {
            Background = PopupBackground.Orange;
        }
    }
}
