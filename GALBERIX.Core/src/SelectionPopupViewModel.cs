
/*
 * Holds the items shown in a selection popup and the selected index, both with change
 * notification. It is marked as a tutorial control container.
 */
namespace GALBERIX.Core
{
    public class SelectionPopupViewModel : BasePopupViewModel
    {
        private SelectionPopupItem[] _selectionItems;
        public SelectionPopupItem[] SelectionItems
        {
            get
            {
                return _selectionItems;
            }
            set
            {
                Set(ref _selectionItems, value);
            }
        }

        /// <summary>
        /// Defaults to 0, which is the first item whenever the array is not empty.
        /// </summary>
        private int _seletedIndex;
        public int SelectedIndex
        {
            get
            {
                return _seletedIndex;
            }
            set
            {
                Set(ref _seletedIndex, value);
            }
        }

        public SelectionPopupViewModel()
        {
            IsTutorialControlContainer = true;
            Background = PopupBackground.Green;
        }
    }
}
