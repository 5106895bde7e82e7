namespace GALBERIX.Core
{
    /// <summary>
    /// A product of IPurchaseService (declared there, never implemented or used).
    /// </summary>
    public class PurchaseProduct
    {
    }
}
