/*
 * Text box abstraction: value, selection range, range replacement, caret and focus control.
 */
namespace GALBERIX.Core.Typing {
    public interface ITypingBox {
        string Value { get; set; }
        int SelectionStart { get; }
        int SelectionEnd { get; }
        void SetRangeText(string text);
        void CaretToEnd();
        void Focus();
        void Blur();
    }
}
