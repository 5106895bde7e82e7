using System;

namespace GALBERIX.Core
{
	public static class ComponentFactory
	{
		private static IInjectionContainer _container;
		private static Object _sync = new Object();
		private static readonly Object _syncB = new object();

		/// <summary>
		/// The platform's start hands in the container it has filled (services, platform services and
		/// view-models) before the first Resolve.
		/// </summary>
		public static void SetContainer(IInjectionContainer container)
		{
			lock (_sync)
			{
				_container = container;
			}
		}

		public static T Resolve<T>() where T : class
		{
			T result;
			lock (_syncB)
			{
				result = _container.Resolve<T>();
			}
			return result;
		}
	}
}
