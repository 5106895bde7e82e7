/*
 * Message popup preset with the coach character and a translated Ok button.
 */
namespace GALBERIX.Core
{
    public class InfoPopupViewModel : MessagePopupViewModel
    {
        public InfoPopupViewModel()
            :base()
        {
            this.Character = Character.Coach;
            ConfirmButtonTitle = "Ok".Translate();
        }
    }
}
