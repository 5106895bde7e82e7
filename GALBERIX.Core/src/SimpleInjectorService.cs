/*
 * Implements IInjectionContainer over a SimpleInjector Container that is created in the
 * constructor and held for the service's lifetime. The Register methods add singleton, transient,
 * fixed-instance or collection registrations, and Resolve and ResolveAll pass lookups straight
 * through. SimpleInjector locks a container on its first resolve, so every registration has to
 * come before the first Resolve call.
 */
using SimpleInjector;
using System;
using System.Collections.Generic;

namespace GALBERIX.Core
{
    public class SimpleInjectorService : IInjectionContainer
    {
        private Container _container;

        public SimpleInjectorService()
        {
            _container = new Container();
        }

        public T Resolve<T>() where T : class
        {
            return _container.GetInstance<T>();
        }

        public IEnumerable<T> ResolveAll<T>() where T : class
        {
            return _container.GetAllInstances<T>();
        }

        public object Resolve(Type type)
        {
            return _container.GetInstance(type);
        }

        public IEnumerable<object> ResolveAll(Type type)
        {
            return _container.GetAllInstances(type);
        }

        public void Register<T>() where T : class
        {
            _container.Register<T>(Lifestyle.Singleton);
        }

        public void Register<T, TN>() where T : class where TN : class, T
        {
            _container.Register<T, TN>(Lifestyle.Singleton);
        }

        public void RegisterTransient<T, TN>() where T : class where TN : class, T
        {
            _container.Register<T, TN>(Lifestyle.Transient);
        }

        /// <summary>
        /// The lambda returns the captured object, so every resolve of T yields that same instance.
        /// </summary>
        public void Register<T>(T instance) where T : class
        {
            _container.Register<T>(() => instance, Lifestyle.Singleton);
        }

        /// <summary>
        /// ResolveAll reads these collection registrations; a plain Resolve of T needs its own
        /// Register call.
        /// </summary>
        public void RegisterCollection<T>(Type[] implementations) where T : class
        {
            _container.Collection.Register<T>(implementations);
        }
    }
}
