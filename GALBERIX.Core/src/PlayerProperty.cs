/*
 * Describes one player attribute used in transfer market search: its id, name, bounds, range, max
 * flag and search property.
 */
namespace GALBERIX.Core
{
    public class PlayerProperty
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public int MinValue { get; set; }
        public int MaxValue { get; set; }
        public int Range { get; set; }
        public bool HasMax { get; set; }
        public TransferMarketSearchProperty SearchProperty { get; set; }
    }
}
