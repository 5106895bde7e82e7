/*
 * Wraps an async delegate as an ICommand that refuses to start again while a run is in progress,
 * and tells the UI to re-query availability once each run ends.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace GALBERIX.Core
{
    public class AsyncCommand<T> : IAsyncCommand<T>, ICommand
    {
        /// <summary>
        /// Set only for the span of one awaited run; CanExecute reads it to block re-entry.
        /// </summary>
        private bool _isExecuting;
        private readonly Func<T, Task> _execute;
        private readonly Func<T, bool> _canExecute;

        public event EventHandler CanExecuteChanged;

        public AsyncCommand(Func<T, Task> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(T parameter)
        {
            if (_isExecuting)
                return false;
            return _canExecute?.Invoke(parameter) ?? true;
        }

        public async Task ExecuteAsync(T parameter)
        {
            if (CanExecute(parameter))
            {
                try
                {
                    _isExecuting = true;
                    await _execute(parameter);
                }
                finally
                {
                    _isExecuting = false;
                }
            }

            // Raised even when the command was refused, so bound controls refresh after every
            // attempt.
            RaiseCanExecuteChanged();
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        #region Explicit implementations
        bool ICommand.CanExecute(object parameter)
        {
            return CanExecute((T)parameter);
        }

        void ICommand.Execute(object parameter)
        {
            // ICommand.Execute is void, so the task is started without being awaited.
            ExecuteAsync((T)parameter).FireAndForgetSafeAsync();
        }
        #endregion
    }
}
