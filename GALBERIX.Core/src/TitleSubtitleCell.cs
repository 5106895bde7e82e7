/*
 * A text cell whose Text holds the subtitle, with the title stored separately.
 */
namespace GALBERIX.Core
{
    public class TitleSubtitleCell : TextCell
    {
        public string Title { get; set; }

        public TitleSubtitleCell(string title, string subtitle) : base(subtitle)
        {
            Title = title;
        }
    }
}
