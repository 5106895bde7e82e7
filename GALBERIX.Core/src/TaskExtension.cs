/*
 * Runs a task without awaiting it at the call site. The async void method catches any exception
 * the task throws and reports it to AppAnalytics instead of letting it escape.
 */
using System;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public static class TaskExtension
    {
        public static async void FireAndForgetSafeAsync(this Task task)
        {
            try
            {
                await task;
            }
            catch (Exception ex)
            {
                AppAnalytics.Instance.TrackError(ex);
            }
        }
    }
}
