/*
 * Plain data for one main menu entry: its text, image, section, selection state, tutorial id, and
 * the command and parameter it invokes.
 */
using System.Windows.Input;

namespace GALBERIX.Core
{
    public class MainMenuCell
    {
        public string Text { get; set; }
        public string Image { get; set; }
        public string Section { get; set; }
        public ICommand Command { get; set; }
        public object CommandParameter { get; set; }
        public bool IsSelected { get; set; }
        public string TutorialControlId { get; set; }
    }
}
