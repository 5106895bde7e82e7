namespace GALBERIX.Core
{
    /// <summary>
    /// The Training screen; its Update (from BaseViewModel) refreshes the tabs' view-models.
    /// </summary>
    public class TrainingViewModel : BaseViewModel
    {
    }
}
