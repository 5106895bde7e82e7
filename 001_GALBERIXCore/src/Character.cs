namespace GALBERIX.Core
{
    /// <summary>
    /// The figure shown beside a message or popup, in its neutral, cheering and pointing poses.
    /// </summary>
    public enum Character
    {
        Coach,
        CoachCheer,
        CoachPoint,
        Anna,
        AnnaCheer,
        AnnaPoint,
        Scout,
        ScoutCheer,
        ScoutPoint
    }
}
