/*
 * Declares device facts (app version, build, tablet, safe area, locale) and main-thread, badge and
 * delayed-action helpers.
 */
using System;

namespace GALBERIX.Core
{
    public interface IDeviceService
    {
        string AppVersion { get; }
        long BuildNumber { get; }
        bool IsPad { get; }

		EdgeInsets SafeAreaInsets { get; set; }

		/// <summary>
		/// Write-only: callers can set the indicator but cannot read it back.
		/// </summary>
		bool NetworkActivityIndicatorVisibility { set; }

        void InvokeOnMainThread(Action action);

        void SetIconBadgeNumber(int number);

        string GetLocale();

        void PerformAfterDelay(Action action, long delay);
    }
}
