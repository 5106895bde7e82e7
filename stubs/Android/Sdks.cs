// Stand-ins for the analytics, push and help SDKs the Droid app calls (Firebase.Messaging,
// Microsoft.AppCenter, Com.Appsflyer, Helpshift): none of them can be reached here, so each one
// only records what it is given, in static lists a host or test can read.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;

namespace Firebase.Messaging
{
    /// <summary>Records the topics subscribed to.</summary>
    public class FirebaseMessaging : Java.Lang.Object
    {
        private readonly List<string> _topics = new List<string>();

        public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();

        public IReadOnlyList<string> Topics
        {
            get
            {
                lock (_topics)
                {
                    return _topics.ToList();
                }
            }
        }

        /// <summary>
        /// Returns nothing and records the topic at once, whereas Firebase's SubscribeToTopic
        /// returns a Task that completes once the subscription is taken.
        /// </summary>
        public void SubscribeToTopic(string topic)
        {
            lock (_topics)
            {
                if (!_topics.Contains(topic))
                {
                    _topics.Add(topic);
                }
            }
        }

        public void UnsubscribeFromTopic(string topic)
        {
            lock (_topics)
            {
                _topics.Remove(topic);
            }
        }
    }

    public class FirebaseMessagingService : Service
    {
        /// <summary>A host delivers a push message by calling this on an instance of the app's service.</summary>
        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }

        public virtual void OnNewToken(string token)
        {
        }
    }

    public class RemoteMessage : Java.Lang.Object
    {
        private readonly Notification _notification;

        public RemoteMessage(IDictionary<string, string> data, string title = null, string body = null)
        {
            Data = data ?? new Dictionary<string, string>();
            _notification = title == null && body == null ? null : new Notification(title, body);
        }

        public IDictionary<string, string> Data { get; }

        public Notification GetNotification() => _notification;

        public class Notification : Java.Lang.Object
        {
            internal Notification(string title, string body)
            {
                Title = title;
                Body = body;
            }

            public string Title { get; }
            public string Body { get; }
        }
    }
}

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        private static readonly List<(string appSecret, Type[] services)> StartCalls = new List<(string, Type[])>();

        public static IReadOnlyList<(string appSecret, Type[] services)> Starts
        {
            get
            {
                lock (StartCalls)
                {
                    return StartCalls.ToList();
                }
            }
        }

        public static string UserId { get; private set; }

        public static void Start(string appSecret, params Type[] services)
        {
            lock (StartCalls)
            {
                StartCalls.Add((appSecret, services));
            }
        }

        public static void SetUserId(string userId) => UserId = userId;
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        private static readonly List<(string name, IDictionary<string, string> properties)> TrackedEvents = new List<(string, IDictionary<string, string>)>();

        public static IReadOnlyList<(string name, IDictionary<string, string> properties)> Events
        {
            get
            {
                lock (TrackedEvents)
                {
                    return TrackedEvents.ToList();
                }
            }
        }

        /// <summary>
        /// The event is recorded even if AppCenter.Start was never called with Analytics; the real
        /// SDK drops events until the Analytics service has been started.
        /// </summary>
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            lock (TrackedEvents)
            {
                TrackedEvents.Add((name, properties == null ? null : new Dictionary<string, string>(properties)));
            }
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        private static readonly List<(Exception exception, IDictionary<string, string> properties)> TrackedErrors = new List<(Exception, IDictionary<string, string>)>();

        public static IReadOnlyList<(Exception exception, IDictionary<string, string> properties)> Errors
        {
            get
            {
                lock (TrackedErrors)
                {
                    return TrackedErrors.ToList();
                }
            }
        }

        /// <summary>
        /// Recorded without AppCenter.Start too; the real Crashes service only takes errors once it
        /// has been started.
        /// </summary>
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            lock (TrackedErrors)
            {
                TrackedErrors.Add((exception, properties == null ? null : new Dictionary<string, string>(properties)));
            }
        }
    }
}

namespace Com.Appsflyer
{
    public interface IAppsFlyerConversionListener
    {
    }

    /// <summary>Records its key, start, customer id and logged events.</summary>
    public class AppsFlyerLib : Java.Lang.Object
    {
        private readonly List<(string name, IDictionary<string, Java.Lang.Object> values)> _events = new List<(string, IDictionary<string, Java.Lang.Object>)>();

        public static AppsFlyerLib Instance { get; } = new AppsFlyerLib();

        public string DevKey { get; private set; }
        public bool IsStarted { get; private set; }
        public string CustomerUserId { get; private set; }

        public IReadOnlyList<(string name, IDictionary<string, Java.Lang.Object> values)> Events
        {
            get
            {
                lock (_events)
                {
                    return _events.ToList();
                }
            }
        }

        /// <summary>
        /// The conversion listener and context are ignored, so no conversion callbacks ever reach
        /// the app, unlike the AppsFlyer SDK, which reports attribution data to that listener.
        /// </summary>
        public AppsFlyerLib Init(string devKey, IAppsFlyerConversionListener conversionListener, Context context)
        {
            DevKey = devKey;
            return this;
        }

        public void Start(Context context, string devKey)
        {
            DevKey = devKey ?? DevKey;
            IsStarted = true;
        }

        public void SetCustomerUserId(string id) => CustomerUserId = id;

        public void LogEvent(Context context, string eventName, IDictionary<string, Java.Lang.Object> eventValues)
        {
            lock (_events)
            {
                _events.Add((eventName, eventValues == null ? null : new Dictionary<string, Java.Lang.Object>(eventValues)));
            }
        }
    }
}

namespace HelpshiftApi
{
    public enum HsEnableContactUs
    {
        HsOption,
    }

    public class HelpshiftUser : Java.Lang.Object
    {
        private HelpshiftUser(string identifier, string email, string name)
        {
            Identifier = identifier;
            Email = email;
            Name = name;
        }

        public string Identifier { get; }
        public string Email { get; }
        public string Name { get; }

        public class Builder : Java.Lang.Object
        {
            private readonly string _identifier;
            private readonly string _email;
            private string _name;

            public Builder(string identifier, string email)
            {
                _identifier = identifier;
                _email = email;
            }

            public Builder SetName(string name)
            {
                _name = name;
                return this;
            }

            public HelpshiftUser Build() => new HelpshiftUser(_identifier, _email, _name);
        }
    }

    public class HelpshiftSupportMetadata : Java.Lang.Object
    {
        public HelpshiftSupportMetadata(IDictionary<string, object> metadata, string[] tags)
        {
            Metadata = metadata;
            Tags = tags;
        }

        public IDictionary<string, object> Metadata { get; }
        public string[] Tags { get; }
    }

    public class HelpshiftAPIConfig : Java.Lang.Object
    {
        public HelpshiftSupportMetadata CustomMetadata { get; private set; }
        public HsEnableContactUs EnableContactUs { get; private set; }
        public bool EnableFullPrivacy { get; private set; }

        public class Builder : Java.Lang.Object
        {
            private readonly HelpshiftAPIConfig _config = new HelpshiftAPIConfig();

            public Builder SetCustomMetadata(HelpshiftSupportMetadata metadata)
            {
                _config.CustomMetadata = metadata;
                return this;
            }

            public Builder SetEnableContactUs(HsEnableContactUs value)
            {
                _config.EnableContactUs = value;
                return this;
            }

            public Builder SetEnableFullPrivacy(bool value)
            {
                _config.EnableFullPrivacy = value;
                return this;
            }

            public HelpshiftAPIConfig Build() => _config;
        }
    }

    /// <summary>Records the user logged in.</summary>
    public static class HelpshiftCore
    {
        public static HelpshiftUser User { get; private set; }

        public static void Login(HelpshiftUser user) => User = user;

        /// <summary>
        /// Does nothing here, while Helpshift's ClearAnonymousUser clears the anonymous user's
        /// data.
        /// </summary>
        public static void ClearAnonymousUser()
        {
        }
    }

    /// <summary>Records which help pages were asked for (FAQ id, null for the FAQ list).</summary>
    public static class HelpshiftSupport
    {
        private static readonly List<(string faqId, HelpshiftAPIConfig config)> Opened = new List<(string, HelpshiftAPIConfig)>();

        public static IReadOnlyList<(string faqId, HelpshiftAPIConfig config)> Shown
        {
            get
            {
                lock (Opened)
                {
                    return Opened.ToList();
                }
            }
        }

        /// <summary>
        /// The context is ignored and no screen opens, whereas the Helpshift SDK starts its own FAQ
        /// activity from it.
        /// </summary>
        public static void ShowFAQs(Context context, HelpshiftAPIConfig config)
        {
            lock (Opened)
            {
                Opened.Add((null, config));
            }
        }

        public static void ShowSingleFAQ(string publishId, Context context, HelpshiftAPIConfig config)
        {
            lock (Opened)
            {
                Opened.Add((publishId, config));
            }
        }
    }
}
