/*
 * A general table row made of a list of cells, with tap and long-press commands, a shared command
 * parameter, selection flags, a background and tutorial control settings.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace GALBERIX.Core
{
    public class TableRow : ITableRow
    {
        #region Data

        public List<TableCell> Cells { get; set; }

        public ICommand Command { get; set; }

        public ICommand LongPressCommand { get; set; }

        public object CommandParameter { get; set; }

        public bool IsSelected { get; set; }

        public bool AutoSelect { get; set; }

        public TableRowBackground Background { get; set; }

        public string TutorialControlId { get; set; }

        public bool ActivateTutorialControlOnTap { get; set; } = true;

        #endregion

        #region Methods

        public TableRow() : this(null) { }

        public TableRow(params TableCell[] cells)
        {
            // A null array, as the parameterless constructor passes, leaves Cells null rather than
            // empty; otherwise the array is copied into a new list.
            Cells = cells?.ToList();
        }

        public static ITableRow Create(params TableCell[] cells)
        {
            return new TableRow(cells);
        }

        #endregion
    }
}
