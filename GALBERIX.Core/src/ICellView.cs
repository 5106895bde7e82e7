/*
 * Lets a cell view refresh itself from a TableCell.
 */
namespace GALBERIX.Core
{
	public interface ICellView
	{
		void Update(TableCell tableCell);
	}
}
