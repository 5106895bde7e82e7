/*
 * Holds one notification's id, title, message and icon as read-only fields. A `default` instance
 * has all four fields null.
 */
using SimpleInjector;

namespace GALBERIX.Core
{
    public struct NotificationData
    {
        public readonly string Id;
        public readonly string Title;
        public readonly string Message;
        public readonly string Icon;

        public NotificationData(string id, string title, string message, string icon)
        {
            Id = id;
            Title = title;
            Message = message;
            Icon = icon;
        }
    }
}
