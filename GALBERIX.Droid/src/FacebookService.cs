/*
 * Implements the core Facebook service on Android. It registers a FacebookCallback with the login
 * manager through the activity's callback manager. LoginAsync starts a read-permission login and
 * returns a task that completes with the next result the callback delivers. That same result also
 * goes to any action set through SetCallback, and it updates UserId.
 */
using Android.App;
using System;
using System.Threading.Tasks;
using Xamarin.Facebook;
using Xamarin.Facebook.Login;
using Activity = Android.App.Activity;

namespace GALBERIX.Droid
{
    public class FacebookService : GALBERIX.Core.IFacebookService
    {
        public string UserId { get; private set; }

        private readonly MainActivity _context;
        private readonly FacebookCallback _facebookCallback;
        private TaskCompletionSource<GALBERIX.Core.FacebookAuthResult> _taskCompletionSource;
        private Action<GALBERIX.Core.FacebookAuthResult> _actionCallback;

        public FacebookService(MainActivity context)
        {
            _context = context;

            _facebookCallback = new FacebookCallback
            {
                Connected = OnFacebookConnected
            };

            LoginManager.Instance.RegisterCallback(_context.FacebookCallbackManager, _facebookCallback);

            // UserId starts from the cached token's user, or null when there is no current token.
            UserId = AccessToken.CurrentAccessToken?.UserId;
        }

        public Task<GALBERIX.Core.FacebookAuthResult> LoginAsync()
        {
            // Each call replaces the pending source. An earlier task that has not finished is left
            // pending for good.
            _taskCompletionSource = new TaskCompletionSource<GALBERIX.Core.FacebookAuthResult>();
            LoginManager.Instance.LogInWithReadPermissions(_context, GALBERIX.Core.Settings.FacebookExtendedPermissions);
            return _taskCompletionSource.Task;
        }

        public void Logout()
        {
            LoginManager.Instance.LogOut();
        }

        private void OnFacebookConnected(GALBERIX.Core.FacebookAuthResult facebookAuthResult)
        {
            UserId = facebookAuthResult.UserId;
            _actionCallback?.Invoke(facebookAuthResult);
            // TrySetResult ignores any result after the first one for the same task, for example a
            // later LoggedOut report.
            _taskCompletionSource?.TrySetResult(facebookAuthResult);
        }

        public void SetCallback(Action<GALBERIX.Core.FacebookAuthResult> callback)
        {
            _actionCallback = callback;
        }
    }
}
