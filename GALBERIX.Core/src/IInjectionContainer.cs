/*
 * Declares a dependency container that registers and resolves services by generic type or Type.
 */
using System;
using System.Collections.Generic;

namespace GALBERIX.Core
{
    public interface IInjectionContainer
    {
        T Resolve<T>() where T : class;

        IEnumerable<T> ResolveAll<T>() where T : class;

        object Resolve(Type type);

        IEnumerable<object> ResolveAll(Type type);

		void Register<T>() where T : class;

        /// <summary>
        /// The constraint requires TN to be a class implementing T.
        /// </summary>
        void Register<T, TN>() where T : class where TN : class, T;

        /// <summary>
        /// Registers a transient mapping, as distinct from the plain Register mapping above.
        /// </summary>
        void RegisterTransient<T, TN>() where T : class where TN : class, T;

        /// <summary>
        /// Registers an already built instance.
        /// </summary>
        void Register<T>(T instance) where T : class;

        void RegisterCollection<T>(Type[] implementations) where T : class;
    }
}
