/*
 * Covers exam search, the upcoming-test list and its date formatting, the label helpers and the
 * checks on official links, using small hand-built Exam objects. The three published exams give
 * search a short name, a full name, a category and an alias to match. WithTest builds exams that
 * hold only a test window and makes their slug from its dates, so results can be read straight
 * off.
 */
using System.Collections.Generic;
using System.Linq;
using GALBERIX.Core.Models;
using GALBERIX.Core.Text;
using Xunit;

namespace GALBERIX.Tests
{
    public class ExamsTests
    {
        static readonly Exam Cgl = new Exam
        {
            Slug = "ssc-cgl", Name = "SSC Combined Graduate Level", ShortName = "SSC CGL", Body = "SSC",
            Category = "central", Posts = new List<string> { "Tax Assistant" }, Status = "published",
        };
        static readonly Exam Dhc = new Exam
        {
            Slug = "dhc-jja", Name = "Delhi High Court Junior Judicial Assistant", ShortName = "DHC JJA", Body = "DHC",
            Category = "court", Status = "published",
        };
        static readonly Exam Up = new Exam
        {
            Slug = "upsssc-ja", Name = "UPSSSC Junior Assistant", ShortName = "UPSSSC JA", Body = "UPSSSC",
            Category = "state", Aliases = new List<string> { "ssc up" }, Status = "published",
        };
        static readonly Exam[] All = { Cgl, Dhc, Up };

        /// <summary>
        /// Slugs show both which exams matched and in what order.
        /// </summary>
        static string[] Find(string q) => ExamSearch.Search(All, q).Select(e => e.Slug).ToArray();

        /// <summary>
        /// The slug joins from and to with "/", so an open-ended window reads "from/".
        /// </summary>
        static Exam WithTest(string from, string to = null, string status = "published") =>
            new Exam { Slug = from + "/" + to, Status = status, NextTest = new NextTest { From = from, To = to } };

        [Fact]
        public void SearchFindsExamsByWordPrefixes_BestNameMatchFirst()
        {
            // Two exams match "assistant" in their full names and rank first; the third matches
            // only through a post.
            Assert.Equal(new[] { "dhc-jja", "upsssc-ja", "ssc-cgl" }, Find("assistant"));
        }

        [Fact]
        public void SearchRanksShortNameThenFullNameThenTheRest()
        {
            // The short name matches first; the other exam matches only through its alias.
            Assert.Equal(new[] { "ssc-cgl", "upsssc-ja" }, Find("ssc"));
            // Each query word is matched as a word prefix.
            Assert.Equal(new[] { "dhc-jja", "upsssc-ja" }, Find("ju ass"));
            // A category is found by its label.
            Assert.Equal(new[] { "dhc-jja" }, Find("Courts"));
            // Punctuation splits the query into words, so a slug-like query still matches.
            Assert.Equal(new[] { "upsssc-ja" }, Find("UPSSSC-JA"));
            // Full-width letters are folded to plain ones before matching.
            Assert.Equal(new[] { "ssc-cgl" }, Find("ＳＳＣ ＣＧ"));
            // One unmatched word excludes an exam even when the others match.
            Assert.Empty(Find("assistant xyz"));
            // A query with no word characters returns every exam in input order.
            Assert.Equal(new[] { "ssc-cgl", "dhc-jja", "upsssc-ja" }, Find(" ?! "));
        }

        [Fact]
        public void UpcomingTestsArePublishedWindowsNotYetOver_EarliestFirst()
        {
            // Against the reference day, the draft, the one-day test already past and the exam
            // with no test are dropped.
            var exams = new[]
            {
                WithTest("2026-05-01"),
                WithTest("2026-03-01", "2026-03-10"),
                WithTest("2026-04-01", status: "draft"),
                WithTest("2026-03-09"),
                new Exam { Slug = "none", Status = "published" },
            };

            // A window ending on the reference day is still upcoming, and the earliest start comes
            // first.
            Assert.Equal(new[] { "2026-03-01/2026-03-10", "2026-05-01/" },
                NextTests.ExamsWithUpcoming(exams, "2026-03-10").Select(e => e.Slug));
            // An empty start date is never upcoming.
            Assert.Null(NextTests.Upcoming(WithTest(""), "2026-01-01"));
            Assert.Null(NextTests.Upcoming(WithTest("2026-03-01", "2026-03-09"), "2026-03-10"));
        }

        [Theory]
        [InlineData("2026-06-16", null, "16 Jun 2026")]
        [InlineData("2026-06-16", "2026-06-16", "16 Jun 2026")]
        [InlineData("2026-06-16", "2026-06-17", "16–17 Jun 2026")]
        [InlineData("2026-06-29", "2026-07-02", "29 Jun – 2 Jul 2026")]
        [InlineData("2026-12-16", "2027-12-17", "16 Dec 2026 – 17 Dec 2027")]
        public void DatesAreWrittenAsShortAsTheWindowAllows(string from, string to, string expected)
        {
            // A missing end, or an end on the start day, shows one date; a range writes the shared
            // month and year once and repeats only what differs.
            Assert.Equal(expected, NextTests.FormatDates(new NextTest { From = from, To = to }));
        }

        [Fact]
        public void DatesInHindiUseHindiMonths()
        {
            Assert.Equal("29 जून – 2 जुलाई 2026", NextTests.FormatDates(new NextTest { From = "2026-06-29", To = "2026-07-02" }, hi: true));
        }

        [Theory]
        [InlineData("2026-06-16", null, "JUN", "16", "Tue")]
        [InlineData("2026-06-16", "2026-06-17", "JUN", "16–17", "Tue – Wed")]
        [InlineData("2026-06-29", "2026-07-02", "JUN", "29 – 2 Jul", "Mon – Thu")]
        // The same month a year later is no same-month range.
        [InlineData("2026-12-16", "2027-12-17", "DEC", "16 – 17 Dec", "Wed – Fri")]
        public void CalendarTileShowsMonthDaysAndWeekdays(string from, string to, string month, string day, string weekday)
        {
            // A range in another month, or the same month a year later, gives the end day its own
            // month.
            Assert.Equal((month, day, weekday), NextTests.CalendarTile(new NextTest { From = from, To = to }));
        }

        [Fact]
        public void CalendarTileInHindi()
        {
            Assert.Equal(("जून", "16", "मंगल"), NextTests.CalendarTile(new NextTest { From = "2026-06-16" }, hi: true));
        }

        [Fact]
        public void LabelsNameCategoriesAndGroupNumbersTheIndianWay()
        {
            // An unknown category comes back as given.
            Assert.Equal(("Courts", "न्यायालय", "other"), (Labels.Category("court"), Labels.Category("court", "hi"), Labels.Category("other")));
            // Grouping puts a comma before the last three digits and then after every two, keeping
            // the sign in front.
            Assert.Equal(new[] { "999", "1,000", "12,34,567", "-1,00,000" },
                new long[] { 999, 1000, 1234567, -100000 }.Select(Labels.IndianNumber));
            // A size in characters is shown as keystrokes.
            Assert.Equal("2,000 keystrokes", Labels.PassageSize(new ExamVariant { Passage = new PassageSize { Size = 2000, Unit = "chars" } }));
            Assert.Equal("500 शब्द", Labels.PassageSize(new ExamVariant { Passage = new PassageSize { Size = 500, Unit = "words" } }, "hi"));
            // The clock drops fractions of a second and shows negative times as zero.
            Assert.Equal(("10:05", "00:00"), (Labels.Clock(605.9), Labels.Clock(-3)));
        }

        [Fact]
        public void OfficialSiteComesFromTheExamBody()
        {
            Assert.Equal("https://ssc.gov.in", OfficialSources.SiteOf(Cgl).Url);
            // An unknown body or a null exam gives no site.
            Assert.Null(OfficialSources.SiteOf(new Exam { Body = "Nobody" }));
            Assert.Null(OfficialSources.SiteOf(null));
        }

        [Fact]
        public void NoticesKeepOfficialLinksOnce()
        {
            var exam = new Exam
            {
                Sources = new List<ExamSource>
                {
                    new ExamSource { Label = "Notice", Url = "https://ssc.gov.in/notice.pdf" },
                    new ExamSource { Label = "Again", Url = "https://ssc.gov.in/notice.pdf" },
                    new ExamSource { Label = "Blog", Url = "https://typing-news.example.com/ssc" },
                    new ExamSource { Label = "None", Url = null },
                },
            };

            // Of four sources one survives: the repeated link, the unofficial link and the missing
            // link are dropped, and the first label is kept.
            var n = Assert.Single(OfficialSources.Notices(exam));
            Assert.Equal(("Notice", "https://ssc.gov.in/notice.pdf"), (n.Name, n.Url));
        }

        [Theory]
        [InlineData("https://ssc.gov.in/notice.pdf", true)]
        [InlineData("https://www.allahabadhighcourt.in/x", true)]
        [InlineData("http://ssc.gov.in/", false)]
        [InlineData("https://ssc.gov.in.example.com/x", false)]
        [InlineData("https://fakeallahabadhighcourt.in/", false)]
        [InlineData("https://bombayhighcourt.nic.in/old", false)]
        [InlineData("https://", false)]
        [InlineData(null, false)]
        public void OnlyGovernmentAndKnownCourtSitesAreOfficial(string url, bool official)
        {
            // Plain http, hosts that only contain an accepted name, an empty host and null are all
            // refused.
            Assert.Equal(official, OfficialSources.IsOfficialUrl(url));
        }
    }
}
