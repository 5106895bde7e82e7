using GT.Helper;
using SimpleInjector;
using System;

namespace GALBERIX.Core
{
	public static class ComponentFactory
	{
		private static Container _container;
		private static Object _sync = new Object();
		private static readonly Object _syncB = new object();

		static ComponentFactory()
		{
			lock (_sync)
			{
				if (_container == null)
				{
					_container = new Container();
					_container.Register<ILocalizationService, LocalizationService>(Lifestyle.Singleton);
					_container.Register<IStorageService, StorageService>(Lifestyle.Singleton);
					_container.Register<INotificationsService, NotificationsService>(Lifestyle.Singleton);
					_container.Register<IDeviceService, DeviceService>(Lifestyle.Singleton);
					_container.Register<IInAppHandler, InAppHandler>(Lifestyle.Singleton);
					_container.Register<IPopupService, PopupService>(Lifestyle.Singleton);
					_container.Register<IPlayerScoutService, PlayerScoutService>(Lifestyle.Singleton);
					_container.Register<IRestService, RestService>(Lifestyle.Singleton);
				}
			}
		}

		public static T Resolve<T>()
		{
			T result;
			lock (_syncB)
			{
				result = _container.GetInstance<T>();
			}
			return result;
		}
	}
}
