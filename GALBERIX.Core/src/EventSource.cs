namespace GALBERIX.Core
{
    /// <summary>
    /// Side of a live match event: the home team, the away team, or the match itself.
    /// </summary>
    public enum EventSource
    {
        Home,
        Away,
        System
    }
}
