/*
 * Timers keyed by GTFuncTimerType that can be started, reset and given update actions that receive
 * a TimeSpan.
 */
using System;

namespace GALBERIX.Core
{
	public interface ITimerService
	{
		void StartTimer(GTFuncTimerType timerType);
		void ResetTimer(GTFuncTimerType timerType);
		void AddUpdateAction(GTFuncTimerType timerType, Action<TimeSpan> onUpdate);
	}
}
