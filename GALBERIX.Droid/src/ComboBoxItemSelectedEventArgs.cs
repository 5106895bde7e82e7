/*
 * Carries the item just selected in a ComboBox; null when the selection is cleared.
 */
using GALBERIX.Core;
using System;
namespace GALBERIX.Droid
{
    public class ComboBoxItemSelectedEventArgs : EventArgs
    {
        public ComboBoxItem SelectedItem { get; }

        public ComboBoxItemSelectedEventArgs(ComboBoxItem selectedItem) : base()
        {
            SelectedItem = selectedItem;
        }
    }
}
