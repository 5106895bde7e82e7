namespace GALBERIX.Core
{
    /// <summary>
    /// One row of the live match course: what each side's player did.
    /// </summary>
    public class GameCourseLiveModel
    {
        public string HomeActionText { get; set; }

        public PlayersActionType HomePlayerActionType { get; set; }

        public string AwayActionText { get; set; }

        public PlayersActionType AwayPlayerActionType { get; set; }
    }
}
