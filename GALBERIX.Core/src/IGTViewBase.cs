/*
 * Declares the screen contract on top of IViewPad: hide with continuation, reload, leave events,
 * removal, disposal and starting for an id.
 */
using System;

namespace GALBERIX.Core
{
    public interface IGTViewBase: IViewPad
    {
		void Hide(Action action);

		void Reload();

		event EventHandler OnLeaveView;
		event EventHandler OnLeaveViewFinished;
		void RunOnLeave();

		void RemoveFromSuperview();

		void Dispose();

		void Start(Guid id);
	}
}
