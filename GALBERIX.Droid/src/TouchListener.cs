/*
 * A touch listener that runs a command, with its parameter, when a finger goes down and the
 * command allows execution.
 */
using Android.Views;
using Java.Lang;
using System.Windows.Input;

namespace GALBERIX.Droid
{
    public class TouchListener : Object, View.IOnTouchListener
    {
        public ICommand Command { get; set; }

        public object CommandParameter { get; set; }

        public bool OnTouch(View v, MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down)
            {
                if (Command?.CanExecute(CommandParameter) == true)
                {
                    Command.Execute(CommandParameter);
                }
                // Returning true on Down claims the gesture even when the command is missing or
                // refuses to run. Any other action returns false.
                return true;
            }

            return false;
        }
    }
}
