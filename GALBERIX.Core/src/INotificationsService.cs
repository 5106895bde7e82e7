/*
 * Declares registering callbacks by ObserverInfo, notifying with an object and key, and clearing.
 */
using System;
using GALBERIX.Core.Json;

namespace GALBERIX.Core
{
	public interface INotificationsService
	{
		void Clear();

		void Register(ObserverInfo observerInfo, Action callback);

		void NotifyObservers(IServiceObject obj, string key);
	}
}
