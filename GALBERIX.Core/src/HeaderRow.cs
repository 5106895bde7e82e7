/*
 * Row of header cells; the params array is copied into a new list.
 */
namespace GALBERIX.Core
{
	using System.Collections.Generic;
	using System.Linq;

	public class HeaderRow
	{
		public List<HeaderCell> Cells { get; set; }

		public HeaderRow(params HeaderCell[] cells)
		{
			Cells = cells.ToList();
		}
	}
}
