/*
 * Commands whose work can be awaited, in a parameterless and a typed form. RaiseCanExecuteChanged
 * lets callers make bound controls query CanExecute again.
 */
using System.Threading.Tasks;
using System.Windows.Input;

namespace GALBERIX.Core
{
    public interface IAsyncCommand : ICommand
    {
        Task ExecuteAsync();

        bool CanExecute();

        void RaiseCanExecuteChanged();
    }

    public interface IAsyncCommand<T> : ICommand
    {
        Task ExecuteAsync(T parameter);

        bool CanExecute(T parameter);

        void RaiseCanExecuteChanged();
    }
}
