namespace GALBERIX.Core
{
    /// <summary>
    /// Kind of an event of a live match report.
    /// </summary>
    public enum EventType
    {
        Statistic,
        End,
        ScoreTo,
        ScoreAway,
        GoalTo,
        GoalAway,
        YellowCard,
        RedCard,
        YellowRedCard,
        Injury
    }
}
