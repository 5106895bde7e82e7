/*
 * Plain data for one context menu entry: title, command with its parameter, and a tutorial control
 * id.
 */
using System.Windows.Input;

namespace GALBERIX.Core
{
    public class ContextMenuItem
    {
        public string Title { get; set; }
        public ICommand Command { get; set; }
        public object CommandParameter { get; set; }
        public string TutorialControlId { get; set; }
    }
}
