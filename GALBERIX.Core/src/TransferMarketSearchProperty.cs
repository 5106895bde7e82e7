namespace GALBERIX.Core
{
    /// <summary>
    /// A property a transfer-market search filters on (PlayerProperty, TransfermarketSearchSettings).
    /// </summary>
    public enum TransferMarketSearchProperty
    {
        Age,
        Strength,
        Talent,
        Skill
    }
}
