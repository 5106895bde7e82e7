/*
 * Generic command that casts its parameter to T and passes it to the callback. It can execute
 * whenever a callback is set.
 */
using System;
using System.Windows.Input;

namespace GALBERIX.Core
{
    public class Command<T> : ICommand
    {
        private Action<T> _callback;

        /// <summary>
        /// Never raised here, because CanExecute depends only on the callback set at construction.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public Command(Action<T> callback)
        {
            _callback = callback;
        }

        public bool CanExecute(object parameter)
        {
            return _callback != null;
        }

        public void Execute(object parameter)
        {
            _callback?.Invoke((T)parameter);
        }
    }
}
