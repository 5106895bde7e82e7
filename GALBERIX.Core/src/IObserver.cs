/*
 * Declares the callback an observer implements to receive an IServiceObject.
 */
using System;
using GALBERIX.Core.Json;

namespace GALBERIX.Core
{
	public interface IObserver
	{
		void Notify(IServiceObject obj);
	}
}
