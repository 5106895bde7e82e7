/*
 * Plain data for one combo box entry: text, value, and a command with its parameter.
 */
using System.Windows.Input;

namespace GALBERIX.Core
{
    public class ComboBoxItem
    {
        public string TutorialControlId { get; set; }
        public string Text { get; set; }
        public object Value { get; set; }
        public ICommand Command { get; set; }
        public object CommandParameter { get; set; }
    }
}
