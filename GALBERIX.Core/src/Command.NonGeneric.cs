/*
 * Parameterless command: runs its action when the optional condition allows it; callers raise
 * CanExecuteChanged when that condition may have changed.
 */
using System;
using System.Windows.Input;

namespace GALBERIX.Core
{
    public class Command : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public event EventHandler CanExecuteChanged;

        public Command(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            return _execute != null && (_canExecute?.Invoke() ?? true);
        }

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
                _execute();
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
