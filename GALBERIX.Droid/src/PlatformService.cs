/*
 * Lets shared code get the strength stars image, returning the encoded result that
 * GTStrengthStarsView produces for a strength value with the stored context.
 */
using Android.Content;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    public class PlatformService : IPlatformService
    {
        private readonly Context _context;

        public PlatformService(Context context)
        {
            _context = context;
        }

        public string GetStrengthStarsBase64(decimal strength)
        {
            return GTStrengthStarsView.GetEncodedStarsView(_context, strength);
        }
    }
}
