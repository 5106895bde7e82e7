namespace GALBERIX.Core
{
    /// <summary>
    /// A message with a yes/no choice.
    /// </summary>
    public class DialogPopupViewModel : MessagePopupViewModel
    {
    }
}
