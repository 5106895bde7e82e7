namespace GALBERIX.Core
{
    /// <summary>
    /// The kind of cell a table column holds, named in its header.
    /// </summary>
    public enum CellType
    {
        Default,
        Avatar,
        Button,
        Image,
        ImageButton,
        ImageText,
        MultiText,
        PlayerInfo,
        Strength,
        TeamInfo,
        TextTimer,
        TimerOnly,
        NameBid,
        TitleSubtitle,
        ButtonTimer
    }
}
