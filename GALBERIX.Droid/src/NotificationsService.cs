/*
 * Implements the notifications contract on Android with empty members, so clearing, notifying
 * observers and registering callbacks have no effect here.
 */
using System;
using GALBERIX.Core;
using GALBERIX.Core.Json;
using Newtonsoft.Json;

namespace GALBERIX.Droid
{
    public class NotificationsService : INotificationsService
    {
        public NotificationsService()
        {
        }

        public void Clear()
        {
        }

        public void NotifyObservers(IServiceObject obj, string key)
        {
        }

        public void Register(ObserverInfo observerInfo, Action callback)
        {
        }
    }
}
