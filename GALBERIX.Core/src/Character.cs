namespace GALBERIX.Core
{
    /// <summary>
    /// The figure shown beside a message or popup, in its neutral, cheering and pointing poses;
    /// NotSpecified shows none. The error and warning figures are placed by the platform's popups.
    /// </summary>
    public enum Character
    {
        NotSpecified,
        Coach,
        CoachCheer,
        CoachPoint,
        Anna,
        AnnaCheer,
        AnnaPoint,
        Scout,
        ScoutCheer,
        ScoutPoint,
        ManError,
        ManWarning,
        WomanError,
        WomanWarning,
        DocError
    }
}
