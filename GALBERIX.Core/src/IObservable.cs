/*
 * Declares registering and unregistering IObserver instances on an observable source.
 */
using System;

namespace GALBERIX.Core
{
	public interface IObservable
	{
		void Register(IObserver observer);
		void UnRegister(IObserver observer);
	}
}
