/*
 * Equipment kind with fixed numbers, so stored or sent values stay stable.
 */
namespace GALBERIX.Core
{
    public enum EquipmentType
    {
        All = 0,
        Shirt = 1,
        Emblem = 2
    }
}
