/*
 * Turns Facebook login events into FacebookAuthResult values that go to the Connected action. A
 * successful login is not reported right away. OnSuccess sends a Graph "me" request with this
 * object as its callback, and OnCompleted then reports Ok with the returned id and email. Cancel
 * reports Canceled and an error reports Failed. A token tracker started in the constructor reports
 * LoggedOut when the current token becomes null.
 */
using Android.OS;
using GALBERIX.Core;
using Java.Lang;
using Org.Json;
using System;
using System.Text;
using Xamarin.Facebook;
using Xamarin.Facebook.Login;
using static Xamarin.Facebook.GraphRequest;
using JavaObject = Java.Lang.Object;

namespace GALBERIX.Droid
{
    public class FacebookCallback : JavaObject, IFacebookCallback, IGraphJSONObjectCallback
    {
        private const string ID_FIELD_KEY = "id";
        private const string EMAIL_FIELD_KEY = "email";
        private const string FIELDS_KEY = "fields";

        private FacebookAccessTokenTracker _accessTokenTracker;

        public Action<FacebookAuthResult> Connected { get; set; } = null;

        public FacebookCallback()
        {
            _accessTokenTracker = new FacebookAccessTokenTracker
            {
                TokenChanged = OnTokenChangedAction
            };
            // Tracking starts at construction, so logouts are reported even if no login has gone
            // through this object.
            _accessTokenTracker.StartTracking();
        }

        public void OnCancel()
        {
            Connected?.Invoke(new FacebookAuthResult
            {
                CallBack = CallbackType.Canceled
            });
        }

        public void OnCompleted(JSONObject @object, GraphResponse response)
        {
            string id = string.Empty;
            string email = string.Empty;

            // A null object or a missing field leaves an empty string. The result is still Ok, so
            // callers can receive Ok with an empty UserId or Email.
            if (@object != null && @object.Has(ID_FIELD_KEY))
            {
                id = @object.GetString(ID_FIELD_KEY);
            }

            if (@object != null && @object.Has(EMAIL_FIELD_KEY))
            {
                email = @object.GetString(EMAIL_FIELD_KEY);
            }

            var result = new FacebookAuthResult
            {
                CallBack = CallbackType.Ok,
                UserId = id,
                Email = email
            };

            Connected?.Invoke(result);
        }

        public void OnError(FacebookException error)
        {
            Connected?.Invoke(new FacebookAuthResult
            {
                CallBack = CallbackType.Failed
            });
        }

        public void OnSuccess(JavaObject result)
        {
            // A result that is not a LoginResult is ignored, and no Connected call follows.
            if (result is LoginResult loginResult)
            {
                var parameters = new Bundle();
                // Only these two fields are requested from the Graph API; OnCompleted reads them
                // back by the same keys.
                parameters.PutString(FIELDS_KEY, "id, email");
                var request = NewMeRequest(loginResult.AccessToken, this);
                request.Parameters = parameters;
                // The request runs asynchronously, and its response comes back through OnCompleted
                // on this object.
                request.ExecuteAsync();
            }
        }

        private void OnTokenChangedAction(AccessToken token)
        {
            // Only a cleared token is reported. New or refreshed tokens produce no result here.
            if (token == null)
            {
                Connected?.Invoke(new FacebookAuthResult
                {
                    CallBack = CallbackType.LoggedOut
                });
            }
        }
    }
}
