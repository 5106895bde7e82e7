namespace GALBERIX.Core
{
    /// <summary>
    /// Tabs of the shop screen, by their index (stars, free stars, medipacks).
    /// </summary>
    public enum ShopTab
    {
        Gtstars = 0,
        BattleBoosters = 2
    }
}
