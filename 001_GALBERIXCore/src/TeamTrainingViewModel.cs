namespace GALBERIX.Core
{
    /// <summary>
    /// The team training tab of the Training screen.
    /// </summary>
    public class TeamTrainingViewModel : BaseViewModel
    {
        private bool _isForceSaveEnabled;

        /// <summary>
        /// Set by the tutorial: saving is allowed even when nothing was changed.
        /// </summary>
        public bool IsForceSaveEnabled { get => _isForceSaveEnabled; set => Set(ref _isForceSaveEnabled, value); }

        public void SetForceSaveEnabled(bool enabled)
        {
            IsForceSaveEnabled = enabled;
        }
    }
}
