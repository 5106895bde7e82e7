/*
 * Text cell with an image name; both constructors set center alignment.
 */
namespace GALBERIX.Core
{
	public class ImageTextCell : TextCell
	{
		public string ImageName { get; set; }

		public ImageTextCell()
		{
			Alignment = TableCellAlignment.Center;
		}

		public ImageTextCell(string imageName, string text)
		{
			Text = text;
			ImageName = imageName;
			Alignment = TableCellAlignment.Center;
		}
	}
}
