/*
 * Relays Facebook access-token changes to the action in TokenChanged, passing only the new token
 * and dropping the old one.
 */
using System;
using Xamarin.Facebook;

namespace GALBERIX.Droid
{
    public class FacebookAccessTokenTracker : AccessTokenTracker
    {
        public Action<AccessToken> TokenChanged { get; set; }

        protected override void OnCurrentAccessTokenChanged(AccessToken oldAccessToken, AccessToken currentAccessToken)
        {
            TokenChanged?.Invoke(currentAccessToken);
        }
    }
}
