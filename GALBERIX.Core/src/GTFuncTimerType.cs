namespace GALBERIX.Core
{
    /// <summary>
    /// Kind of a timer of ITimerService (declared there, never implemented).
    /// </summary>
    public enum GTFuncTimerType
    {
    }
}
