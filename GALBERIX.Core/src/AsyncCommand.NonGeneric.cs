/*
 * The parameterless form of AsyncCommand<T>, with its guard against re-entry.
 */
using System;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public class AsyncCommand : AsyncCommand<object>, IAsyncCommand
    {
        /// <summary>
        /// Wraps the parameterless delegates so that the generic base ignores its parameter. A null
        /// canExecute stays null for the base.
        /// </summary>
        public AsyncCommand(Func<Task> execute, Func<bool> canExecute = null)
            : base(_ => execute(), canExecute == null ? null : _ => canExecute())
        {
        }

        /// <summary>
        /// Both forms pass null to the base, and the wrapped delegates ignore it.
        /// </summary>
        public bool CanExecute()
        {
            return CanExecute(null);
        }

        public Task ExecuteAsync()
        {
            return ExecuteAsync(null);
        }
    }
}
