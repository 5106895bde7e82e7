/*
 * Checks PageText, which turns positioned text pieces from a page into lines, then cleans a list
 * of pages into one passage. Cleaning drops page numbers, web addresses, counters and repeated
 * headers near the top and bottom edges, takes the first page's heading as the title, and strips
 * line numbers that count upward. CleanPages returns the text, the title and the dropped lines.
 * Two small checks judge whether a read string is a number.
 */
using System.Collections.Generic;
using System.Linq;
using GALBERIX.Core.Reader;
using Xunit;

namespace GALBERIX.Tests
{
    public class PageTextTests
    {
        /// <summary>
        /// Every line starts at X0 = 0 with a height of 10; `tail` is a trailing number already
        /// split off the line, which the line-number test relies on.
        /// </summary>
        static Line L(string text, double y, double x1 = 200, double? tail = null) =>
            new Line { Text = text, X0 = 0, X1 = x1, Y = y, H = 10, Tail = tail };

        /// <summary>
        /// Pages are 1000 units tall, so a y of 50 or 150 sits near the top edge, 950 or 980 near
        /// the bottom, and 300–520 is body.
        /// </summary>
        static PageLines Page(params Line[] lines) =>
            new PageLines { Width = 600, Height = 1000, Lines = lines.ToList() };

        [Fact]
        public void GlyphsAreGroupedIntoLines()
        {
            // The Item arguments are text, x, y, width and height. Pieces at y 100 and 100.5 share
            // a line, and the whitespace-only piece at y 110 yields nothing. "back" at y 115.5
            // starts left of where "12" ended, so it opens a new line despite the near y.
            var lines = PageText.ToLines(new[]
            {
                new Item("Hello", 0, 100, 30, 10), new Item("world", 35, 100, 30, 10), new Item("!", 65, 100.5, 3, 10),
                new Item("  ", 0, 110, 5, 10),
                new Item("next", 0, 115, 40, 10), new Item("line", 80, 115, 30, 10), new Item("12", 200, 115, 10, 10),
                new Item("back", 10, 115.5, 30, 10), new Item("7", 42, 115.5, 5, 10),
            });

            Assert.Equal(new[] { "Hello world!", "next line 12", "back 7" }, lines.Select(l => l.Text));
            // Only "12" becomes a Tail: it sits 90 units after "line" ends. The "7" right after
            // "back" stays part of that line's text.
            Assert.Equal(new double?[] { null, 12, null }, lines.Select(l => l.Tail));
            // X1 is the right edge of the last piece: "!" starts at 65 and is 3 wide, giving 68.
            Assert.Equal((0d, 68d), (lines[0].X0, lines[0].X1));
        }

        [Fact]
        public void PagesAreJoinedWithoutNavigation_AndTheHeadingBecomesTheTitle()
        {
            Cleaned c = PageText.CleanPages(new[]
            {
                Page(
                    L("Typing Test", 150, 100),
                    L("Candidate ID: 42", 170, 150),
                    L("The first line of the passage is long enough.", 300, 500),
                    L("Page 1 of 2", 400),
                    L("Words: 120", 450),
                    L("second line of the passage, also long enough", 500, 480),
                    L("www.typing.example.com", 950),
                    L("3", 980)),
            });

            Assert.Equal("The first line of the passage is long enough.\nsecond line of the passage, also long enough", c.Text);
            Assert.Equal("Typing Test", c.Title);
            // Edge and counter lines are listed before the heading and ID lines that were taken
            // out as the title block, each group in page order.
            Assert.Equal(new[] { "Page 1 of 2", "Words: 120", "www.typing.example.com", "3", "Typing Test", "Candidate ID: 42" }, c.Dropped);
        }

        [Fact]
        public void OnlyTheFirstPageGivesTheTitle()
        {
            Cleaned c = PageText.CleanPages(new[]
            {
                Page(L("Typing Test", 150, 100), L("The first line of the passage is long enough.", 300, 500), L("and it goes on", 320, 480)),
                Page(L("Part two", 150, 100), L("The second page of the passage is long enough.", 300, 500), L("and it ends", 320, 480)),
            });

            Assert.Equal("Typing Test", c.Title);
            // The second page's heading is not used as a title, so it stays in the body text.
            Assert.Contains("Part two", c.Text.Split('\n'));
        }

        [Fact]
        public void PageNumbersAndSitesAreDroppedOnlyAtThePageEdges()
        {
            Cleaned c = PageText.CleanPages(new[]
            {
                Page(L("- 12 -", 50), L("12", 500), L("ssc.gov.in", 520), L("ssc.gov.in", 920), L("पृष्ठ 4", 960)),
            });

            // "12" at y 500 and "ssc.gov.in" at y 520 are body lines and survive; the same kinds
            // of line at y 50, 920 and 960 are dropped. No heading gives an empty title, not null.
            Assert.Equal("12\nssc.gov.in", c.Text);
            Assert.Equal("", c.Title);
        }

        [Fact]
        public void EdgeLinesRepeatedOnOtherPagesAreDropped()
        {
            Cleaned two = PageText.CleanPages(new[]
            {
                Page(L("Chapter 1 notes", 50), L("Chapter 1 notes", 500)),
                Page(L("Chapter 2 notes", 50), L("body", 500)),
            });
            Cleaned one = PageText.CleanPages(new[] { Page(L("Chapter 1 notes", 50), L("body", 500)) });

            // The two top lines differ only in their digit, and the expected text keeps just one
            // "Chapter 1 notes" plus "body". With a single page, nothing repeats the top line, and
            // the output is the same.
            Assert.Equal("Chapter 1 notes\nbody", two.Text);
            Assert.Equal("Chapter 1 notes\nbody", one.Text);
        }

        [Fact]
        public void RunningLineNumbersAreStrippedOnlyWhenTheyCountUp()
        {
            Cleaned c = PageText.CleanPages(new[]
            {
                Page(L("alpha 5", 300, tail: 5), L("beta 10", 320, tail: 10), L("gamma 15", 340, tail: 15)),
                Page(L("rate 5", 300, tail: 5), L("age 3", 320, tail: 3), L("size 8", 340, tail: 8)),
                Page(L("one 1", 300, tail: 1), L("two 2", 320, tail: 2)),
            });

            // Page one's tails 5, 10, 15 rise and are stripped. Page two's tails 5, 3, 8 do not
            // rise, so they are kept. Page three's 1, 2 also rise but are kept, so two lines are
            // not enough.
            Assert.Equal("alpha\nbeta\ngamma\nrate 5\nage 3\nsize 8\none 1\ntwo 2", c.Text);
        }

        [Theory]
        [InlineData("१२", 90, true)]
        [InlineData("abc", 20, true)]
        [InlineData("abcdef", 20, false)]
        [InlineData("abc", 50, false)]
        public void MaybeNumberTakesDigitsOrShortUnsureReads(string text, double confidence, bool expected)
        {
            // Devanagari digits count as digits. Otherwise a string passes only when it is short
            // ("abc" but not "abcdef") and the confidence is low (20 but not 50).
            Assert.Equal(expected, PageText.MaybeNumber(text, confidence));
        }

        [Theory]
        [InlineData("1,234/5.5%", 85, true)]
        [InlineData("12", 84.9, false)]
        [InlineData("a12", 95, false)]
        public void IsNumberNeedsAConfidentPlainNumber(string text, double confidence, bool expected)
        {
            // 85 is the lowest confidence accepted (84.9 fails). Commas, "/", "." and "%" may
            // appear among the digits, but a leading letter fails.
            Assert.Equal(expected, PageText.IsNumber(text, confidence));
        }
    }
}
