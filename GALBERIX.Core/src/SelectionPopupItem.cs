/*
 * One entry in a selection popup: an image name and a label.
 */
namespace GALBERIX.Core
{
    public class SelectionPopupItem
    {
        public string ImageName { get; set; }
        public string Text { get; set; }
        public SelectionPopupItem() { }
    }
}
