// Stand-in for the Xamarin.Facebook SDK bindings (login, graph "me" request, sharing) and
// Org.Json: no Facebook here. Logging in signs in as a local user named by the environment
// (GALBERIX_FACEBOOK_USER = user id, GALBERIX_FACEBOOK_EMAIL = optional e-mail); without it the
// login reports an error. Shares are recorded in ShareDialog.Shared.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Org.Json;

namespace Org.Json
{
    public class JSONException : Exception
    {
        public JSONException(string message) : base(message)
        {
        }
    }

    public class JSONObject : Java.Lang.Object
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public JSONObject()
        {
        }

        public bool Has(string name) => _values.ContainsKey(name);

        public JSONObject Put(string name, string value)
        {
            _values[name] = value;
            return this;
        }

        public string GetString(string name) =>
            _values.TryGetValue(name, out var value) && value != null ? value.ToString() : throw new JSONException($"No value for {name}");

        public string OptString(string name) => _values.TryGetValue(name, out var value) ? value?.ToString() ?? string.Empty : string.Empty;

        public override string ToString() => JsonSerializer.Serialize(_values);
    }
}

namespace Xamarin.Facebook
{
    public class FacebookException : Exception
    {
        public FacebookException(string message) : base(message)
        {
        }
    }

    public interface IFacebookCallback
    {
        void OnCancel();
        void OnError(FacebookException error);
        void OnSuccess(Java.Lang.Object result);
    }

    public interface ICallbackManager
    {
        bool OnActivityResult(int requestCode, int resultCode, Intent data);
    }

    public static class CallbackManagerFactory
    {
        public static ICallbackManager Create() => new CallbackManager();
    }

    /// <summary>The callbacks registered with one activity's manager; they hear the login result that activity is handed.</summary>
    internal sealed class CallbackManager : Java.Lang.Object, ICallbackManager
    {
        internal readonly List<IFacebookCallback> Callbacks = new List<IFacebookCallback>();

        public bool OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            // Only the login request code is answered, and resultCode and data are ignored. Unlike
            // the SDK, a cancelled result never reaches OnCancel here, so the login always goes
            // ahead.
            if (requestCode != Login.LoginManager.RequestCode)
                return false;
            Login.LoginManager.Instance.Finish(Callbacks);
            return true;
        }
    }

    public class AccessToken : Java.Lang.Object
    {
        private static AccessToken _current;

        public AccessToken(string token, string userId, ICollection<string> permissions)
        {
            Token = token;
            UserId = userId;
            Permissions = permissions?.ToList() ?? new List<string>();
        }

        public string Token { get; }
        public string UserId { get; }
        public IList<string> Permissions { get; }

        public static AccessToken CurrentAccessToken
        {
            get => _current;
            set
            {
                var old = _current;
                _current = value;
                if (!ReferenceEquals(old, value))
                {
                    AccessTokenTracker.NotifyAll(old, value);
                }
            }
        }
    }

    /// <summary>Told (on the UI thread) when the current access token changes, while tracking.</summary>
    public abstract class AccessTokenTracker : Java.Lang.Object
    {
        /// <summary>
        /// Trackers start out not tracking. The SDK's AccessTokenTracker begins tracking when it is
        /// constructed, but one here hears changes only after StartTracking.
        /// </summary>
        private static readonly List<AccessTokenTracker> Tracking = new List<AccessTokenTracker>();

        public bool IsTracking
        {
            get
            {
                lock (Tracking)
                {
                    return Tracking.Contains(this);
                }
            }
        }

        protected abstract void OnCurrentAccessTokenChanged(AccessToken oldAccessToken, AccessToken currentAccessToken);

        public void StartTracking()
        {
            lock (Tracking)
            {
                if (!Tracking.Contains(this))
                {
                    Tracking.Add(this);
                }
            }
        }

        public void StopTracking()
        {
            lock (Tracking)
            {
                Tracking.Remove(this);
            }
        }

        internal static void NotifyAll(AccessToken old, AccessToken current)
        {
            List<AccessTokenTracker> trackers;
            lock (Tracking)
            {
                trackers = Tracking.ToList();
            }
            foreach (var tracker in trackers)
            {
                Looper.MainLooper.Post(() => tracker.OnCurrentAccessTokenChanged(old, current));
            }
        }
    }

    public class GraphResponse : Java.Lang.Object
    {
        internal GraphResponse(JSONObject jsonObject)
        {
            JSONObject = jsonObject;
        }

        public JSONObject JSONObject { get; }
    }

    /// <summary>Only the "me" request: it answers the signed-in local user's id (and e-mail when set).</summary>
    public class GraphRequest : Java.Lang.Object
    {
        private readonly AccessToken _token;
        private readonly IGraphJSONObjectCallback _callback;

        private GraphRequest(AccessToken token, IGraphJSONObjectCallback callback)
        {
            _token = token;
            _callback = callback;
        }

        public Bundle Parameters { get; set; }

        public static GraphRequest NewMeRequest(AccessToken accessToken, IGraphJSONObjectCallback callback) => new GraphRequest(accessToken, callback);

        public void ExecuteAsync()
        {
            // No network request is made. The answer is built on the main looper from the token's
            // user id, and a null token hands the callback a null object.
            Looper.MainLooper.Post(() =>
            {
                JSONObject me = null;
                if (_token != null)
                {
                    me = new JSONObject().Put("id", _token.UserId);
                    var fields = Parameters?.GetString("fields");
                    var email = Environment.GetEnvironmentVariable(Xamarin.Facebook.Login.LoginManager.EmailVariable);
                    if (!string.IsNullOrEmpty(email) && (fields == null || fields.Split(',').Any(f => f.Trim() == "email")))
                    {
                        me.Put("email", email);
                    }
                }
                _callback?.OnCompleted(me, new GraphResponse(me));
            });
        }

        public interface IGraphJSONObjectCallback
        {
            void OnCompleted(JSONObject @object, GraphResponse response);
        }
    }
}

namespace Xamarin.Facebook.Login
{
    public class LoginResult : Java.Lang.Object
    {
        public LoginResult(AccessToken accessToken)
        {
            AccessToken = accessToken;
        }

        public AccessToken AccessToken { get; }
    }

    /// <summary>Signs in as the local user of GALBERIX_FACEBOOK_USER; the result is handed to the activity that logs in
    /// (OnActivityResult), whose callback manager passes it to the callbacks registered with it.</summary>
    public class LoginManager : Java.Lang.Object
    {
        public const string UserVariable = "GALBERIX_FACEBOOK_USER";
        public const string EmailVariable = "GALBERIX_FACEBOOK_EMAIL";

        internal const int RequestCode = 64206;

        private ICollection<string> _permissions;

        public static LoginManager Instance { get; } = new LoginManager();

        public void RegisterCallback(ICallbackManager callbackManager, IFacebookCallback callback)
        {
            var callbacks = ((CallbackManager)callbackManager).Callbacks;
            if (!callbacks.Contains(callback))
            {
                callbacks.Add(callback);
            }
        }

        public void LogInWithReadPermissions(Activity activity, ICollection<string> permissions)
        {
            _permissions = permissions;
            // Unlike the SDK, no login screen opens. The activity is handed the result at once
            // with Result.Ok, and the read permissions are only kept for the token that Finish
            // builds.
            Looper.MainLooper.Post(() => activity.DeliverActivityResult(RequestCode, Result.Ok, null));
        }

        internal void Finish(List<IFacebookCallback> callbacks)
        {
            var userId = Environment.GetEnvironmentVariable(UserVariable);
            if (string.IsNullOrWhiteSpace(userId))
            {
                callbacks.ToList().ForEach(c => c.OnError(new FacebookException($"No Facebook user is set ({UserVariable}).")));
                return;
            }
            var token = new AccessToken("local-" + userId.Trim(), userId.Trim(), _permissions);
            AccessToken.CurrentAccessToken = token;
            callbacks.ToList().ForEach(c => c.OnSuccess(new LoginResult(token)));
        }

        public void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }
    }
}

namespace Xamarin.Facebook.Login.Widget
{
    /// <summary>Logs in with its permissions when clicked.</summary>
    public class LoginButton : Android.Widget.Button
    {
        private IList<string> _permissions = new List<string>();

        public LoginButton(Context context) : base(context)
        {
            Click += OnClick;
        }

        public LoginButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Click += OnClick;
        }

        public void SetPermissions(IList<string> permissions) => _permissions = permissions ?? new List<string>();

        private void OnClick(object sender, EventArgs e)
        {
            if (AccessToken.CurrentAccessToken != null)
            {
                LoginManager.Instance.LogOut();
            }
            else
            {
                LoginManager.Instance.LogInWithReadPermissions(Context as Activity, _permissions.ToList());
            }
        }
    }

    public class ProfilePictureView : Android.Widget.FrameLayout
    {
        public ProfilePictureView(Context context) : base(context)
        {
        }

        public ProfilePictureView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// The id is only stored here, and setting it loads no picture as the SDK view does.
        /// </summary>
        public string ProfileId { get; set; }
    }
}

namespace Xamarin.Facebook.Share.Model
{
    public class ShareLinkContent : Java.Lang.Object
    {
        private ShareLinkContent(Android.Net.Uri contentUrl, string quote)
        {
            ContentUrl = contentUrl;
            Quote = quote;
        }

        public Android.Net.Uri ContentUrl { get; }
        public string Quote { get; }

        public class Builder : Java.Lang.Object
        {
            private Android.Net.Uri _contentUrl;
            private string _quote;

            public Builder SetContentUrl(Android.Net.Uri contentUrl)
            {
                _contentUrl = contentUrl;
                return this;
            }

            public Builder SetQuote(string quote)
            {
                _quote = quote;
                return this;
            }

            public ShareLinkContent Build() => new ShareLinkContent(_contentUrl, _quote);
        }
    }
}

namespace Xamarin.Facebook.Share.Widget
{
    /// <summary>Records what is shared in <see cref="Shared"/>.</summary>
    public class ShareDialog : Java.Lang.Object
    {
        private static readonly List<Java.Lang.Object> SharedContent = new List<Java.Lang.Object>();

        /// <summary>
        /// The activity is ignored in this stub.
        /// </summary>
        public ShareDialog(Activity activity)
        {
        }

        public static IReadOnlyList<Java.Lang.Object> Shared
        {
            get
            {
                lock (SharedContent)
                {
                    return SharedContent.ToList();
                }
            }
        }

        /// <summary>
        /// Unlike the SDK, no dialog is shown and mode is ignored. The content is only added to the
        /// list read through Shared.
        /// </summary>
        public void Show(Java.Lang.Object content, Mode mode)
        {
            lock (SharedContent)
            {
                SharedContent.Add(content);
            }
        }

        public sealed class Mode : Java.Lang.Object
        {
            public static Mode Automatic { get; } = new Mode();
        }
    }
}
