/*
 * Table cell that shows a single image by name.
 */
namespace GALBERIX.Core
{
	public class ImageCell : TableCell
	{
		public string ImageName { get; set; }

		public ImageCell(string imageName)
		{
			ImageName = imageName;
		}
	}
}
