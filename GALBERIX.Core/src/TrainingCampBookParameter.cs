/*
 * Carries a camp index together with a premium flag as one value.
 */
namespace GALBERIX.Core
{
    public struct TrainingCampBookParameter
    {
        public int CampIndex;
        public bool IsPremium;

        public TrainingCampBookParameter(int campIndex, bool isPremium)
        {
            CampIndex = campIndex;
            IsPremium = isPremium;
        }
    }
}
