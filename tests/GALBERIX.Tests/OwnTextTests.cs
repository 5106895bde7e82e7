/*
 * Checks how a user's own files and pasted text become typing passages. Files go through OwnFile:
 * KindOf sorts raw bytes, Open names a file's kind, Read returns its text and a title taken from
 * the file name, and DocxText and DocxXmlText pull text out of Word files. Failures surface as
 * OwnFileError, whose Code names the reason. Text goes through OwnText: Prepare cleans it,
 * Untypeable counts characters a keyboard cannot make, SplitParts cuts it into parts, Make and
 * OwnPassage turn it into a stored item and its passages, and ForStore decides which items are
 * kept.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using GALBERIX.Core.Typing;
using Xunit;

namespace GALBERIX.Tests
{
    public class OwnTextTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for each test and calls Dispose after it, so every
        /// test writes into its own fresh temporary folder and the folder is deleted with
        /// everything in it.
        /// </summary>
        readonly string _dir = Directory.CreateTempSubdirectory("owntext").FullName;

        public void Dispose() => Directory.Delete(_dir, true);

        string Write(string name, byte[] bytes)
        {
            string path = Path.Combine(_dir, name);
            File.WriteAllBytes(path, bytes);
            return path;
        }

        /// <summary>
        /// The archive holds only the single entry that is named, so a test can leave out the usual
        /// document entry. The `true` argument leaves the MemoryStream open after the archive is
        /// disposed; disposing the archive is what finishes the zip, so ToArray has to run after
        /// the using block. UTF8Encoding(false) writes the XML without a byte order mark.
        /// </summary>
        static byte[] Docx(string documentXml, string entry = "word/document.xml")
        {
            var ms = new MemoryStream();
            using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            using (var w = new StreamWriter(zip.CreateEntry(entry).Open(), new UTF8Encoding(false)))
                w.Write(documentXml);
            return ms.ToArray();
        }

        /// <summary>
        /// Fails the test unless exactly an OwnFileError is thrown, and hands back its Code so each
        /// failure reason can be compared as a short string.
        /// </summary>
        static string Code(Action a) => Assert.Throws<OwnFileError>(a).Code;

        [Fact]
        public void AWordFileIsReadAsParagraphs()
        {
            // Expected text for this XML: the `&amp;` entity decodes and `w:tab` becomes a space,
            // giving "Tom & Jerry ran". Paragraphs are joined by "\n". The two character
            // references give "दा" and `&lt;ok&gt;` gives "<ok>". `&nbsp;` is not an XML entity,
            // so it stays as literal text. `w:br` becomes one space that merges with the space
            // before it, and the lone surrogate `&#xD800;` is dropped.
            string path = Write("My Notes.docx", Docx(
                "<w:document><w:body><w:p><w:r><w:t>Tom &amp; Jerry</w:t><w:tab/><w:t xml:space=\"preserve\">ran</w:t></w:r></w:p>" +
                "<w:p><w:r><w:t>&#x926;&#2366; &lt;ok&gt; &nbsp;</w:t><w:br/><w:t>&#xD800;end</w:t></w:r></w:p></w:body></w:document>"));

            var (text, title) = OwnFile.Read(path);

            Assert.Equal("Tom & Jerry ran\nदा <ok> &nbsp; end", text);
            Assert.Equal("My Notes", title);
            Assert.Equal("docx", OwnFile.Open(path).kind);
        }

        [Fact]
        public void TabStopsOfAWordParagraphAreNoText()
        {
            // The `w:tab` inside `w:pPr/w:tabs` only defines a tab stop, so unlike a `w:tab`
            // inside a run it must add no space. The two paragraphs still join with "\n".
            Assert.Equal("one\ntwo", OwnFile.DocxXmlText(
                "<w:p><w:r><w:t>one</w:t></w:r></w:p><w:p><w:pPr><w:tabs><w:tab w:val=\"left\" w:pos=\"720\"/></w:tabs></w:pPr><w:r><w:t>two</w:t></w:r></w:p>"));
        }

        [Fact]
        public void PlainTextLosesItsByteOrderMark()
        {
            byte[] bytes = new byte[] { 0xEF, 0xBB, 0xBF }.Concat(Encoding.UTF8.GetBytes("नमस्ते world\n")).ToArray();

            // The three leading bytes are the UTF-8 byte order mark and must not reach the text.
            // The title is the file name without its extension.
            Assert.Equal(("नमस्ते world\n", "hello"), OwnFile.Read(Write("hello.txt", bytes)));
        }

        [Fact]
        public void EachBrokenFileIsAnsweredByItsReason()
        {
            Assert.Equal("empty", Code(() => OwnFile.KindOf(new byte[0])));
            Assert.Equal("type", Code(() => OwnFile.KindOf(new byte[] { 0x41, 0x01, 0x42 })));
            Assert.Equal("olddoc", Code(() => OwnFile.KindOf(new byte[] { 0xD0, 0xCF, 0x11, 0xE0, 0, 0 })));
            // 2 × 1048576 + 1 is one byte past 2 MiB, and it is refused as "size" before any
            // content check.
            Assert.Equal("size", Code(() => OwnFile.KindOf(Enumerable.Repeat((byte)'a', 2 * 1048576 + 1).ToArray())));
            // Text that is only whitespace counts as "empty" after reading, not just a file of
            // zero bytes.
            Assert.Equal("empty", Code(() => OwnFile.Read(Write("blank.txt", Encoding.UTF8.GetBytes(" \n\t ")))));
            // A readable zip that lacks the document entry is "type", which sets it apart from
            // bytes that cannot be opened as a zip at all ("broken").
            Assert.Equal("type", Code(() => OwnFile.DocxText(Docx("<w:t>x</w:t>", "word/other.xml"))));
            Assert.Equal("broken", Code(() => OwnFile.DocxText(new byte[] { 0x50, 0x4B, 0x03, 0x04, 1, 2, 3, 4, 5 })));
            // A path inside a folder that does not exist comes back as the "broken" code rather
            // than as a raw I/O exception.
            Assert.Equal("broken", Code(() => OwnFile.Read(Path.Combine(_dir, "missing", "x.txt"))));
        }

        [Fact]
        public void PdfAndImagesAreKnownButReadLater()
        {
            byte[] pdf = Encoding.ASCII.GetBytes("%PDF-1.7\n%\u00e2\u00e3\n1 0 obj");
            byte[] png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0x01, 0x00, 0, 0, 0x01, 0x00 };

            Assert.Equal("pdf", OwnFile.Open(Write("a.pdf", pdf)).kind);
            Assert.Equal("image", OwnFile.Open(Write("a.png", png)).kind);
            // Open already knows PDFs and images, but Read refuses them with "later" instead of
            // returning text.
            Assert.Equal("later", Code(() => OwnFile.Read(Write("b.pdf", pdf))));
            Assert.Equal("later", Code(() => OwnFile.Read(Write("b.png", png))));
        }

        [Fact]
        public void AnImageTooLargeToReadIsRefused()
        {
            // PNG header claiming 10000 x 10000 pixels, over the 40 million limit.
            byte[] png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0x27, 0x10, 0, 0, 0x27, 0x10 };

            // The pixel check happens in Open, so an oversized image is refused even before any
            // attempt to read it.
            Assert.Equal("pixels", Code(() => OwnFile.Open(Write("big.png", png))));
        }

        [Fact]
        public void PastedEnglishIsMadeTypeable()
        {
            Prepared p = OwnText.Prepare("Café costs ₹ 50 — at 25°C…\r\nwell-\n  known  “line”\u200B.");

            // Traced changes: é loses its accent, ₹ becomes "Rs", the dash becomes "-", "°C"
            // becomes " degrees C" and "…" becomes "...". "\r\n" becomes a space, a hyphen at a
            // line end joins "well" and "known", runs of spaces collapse to one, and the
            // zero-width space is removed. Curly quotes are kept.
            Assert.Equal("Cafe costs Rs 50 - at 25 degrees C... wellknown “line”.", p.Text);
            Assert.Equal(("english", false, false), (p.Language, p.Kruti, p.Cut));
        }

        [Fact]
        public void PastedHindiGetsDandaAndNoSpaceBeforeStops()
        {
            Prepared p = OwnText.Prepare("यह  घर है |  वह , मेरा है॰");

            // "|" becomes the danda "।" and "॰" becomes ".". Spaces before a stop or comma are
            // removed, and doubled spaces collapse.
            Assert.Equal("यह घर है। वह, मेरा है.", p.Text);
            Assert.Equal("hindi", p.Language);
        }

        [Fact]
        public void PastedKrutiDevBecomesUnicodeHindi()
        {
            Prepared p = OwnText.Prepare("vkSj ;g ?kj\ngS");

            Assert.Equal(("और यह घर है", "hindi", true), (p.Text, p.Language, p.Kruti));
            // Repeating a single short token that also appears in Kruti Dev text is not enough to
            // flag the input as Kruti Dev.
            Assert.False(OwnText.Prepare("gS gS gS gS").Kruti);
        }

        [Fact]
        public void TooLongTextIsCutAtAWord()
        {
            // 13000 × "abcd " is 65000 characters. The expected 59999 is 12000 words (60000
            // characters) with the final space dropped, so the cut lands at a word boundary.
            Prepared p = OwnText.Prepare(string.Concat(Enumerable.Repeat("abcd ", 13000)));

            Assert.True(p.Cut);
            Assert.Equal(59999, p.Text.Length);
            Assert.EndsWith(" abcd", p.Text);
        }

        [Fact]
        public void UntypeableListsWhatTheKeyboardCannotMake_MostCommonFirst()
        {
            var english = OwnText.Untypeable("₹ café é\nok “q”", "qwerty");
            var kruti = OwnText.Untypeable("कमल घर x", "krutidev");

            // Each precomposed é is counted as its combining acute accent U+0301, giving 2, and
            // the more frequent entry is listed first. Curly quotes are absent from the list, so
            // the qwerty check accepts them.
            Assert.Equal(new[] { ("\u0301", 2), ("₹", 1) }, english);
            Assert.Equal(new[] { ("x", 1) }, kruti);
        }

        [Fact]
        public void ShortTextIsOnePart()
        {
            Assert.Equal(new[] { "One two. Three four." }, OwnText.SplitParts("One two. Three four."));
        }

        [Fact]
        public void LongTextIsSplitAtSentences_ASmallTailJoinsTheLastPart()
        {
            string s6 = "a b c d e f.", s3 = "g h i.", s10 = "j k l m n o p q r s.";

            // Word counts are 6 + 6 = 12, then a 3-word tail. The expected single part shows the
            // short tail merged rather than left alone. In the next line a 10-word tail stands as
            // its own part.
            Assert.Equal(new[] { $"{s6} {s6} {s3}" }, OwnText.SplitParts($"{s6} {s6} {s3}", 10, "words"));
            Assert.Equal(new[] { $"{s6} {s6}", s10 }, OwnText.SplitParts($"{s6} {s6} {s10}", 10, "words"));
            // With no unit given, the limit of 8 is compared against text length: each 9-character
            // sentence becomes its own part.
            Assert.Equal(new[] { "Aaaa bbb.", "Cccc ddd." }, OwnText.SplitParts("Aaaa bbb. Cccc ddd.", 8));
        }

        [Fact]
        public void StoredTextBecomesPassagesByPart()
        {
            OwnTextItem o = OwnText.Make("  My\t\nnotes  ", "x", "hindi", 1700000000000);
            var parts = new List<string> { "first", "second" };

            // Index 7 is past the two parts, and the expected id ".1", title "(2/2)" and text
            // "second" show that it resolves to the last part.
            var last = OwnText.OwnPassage(o, parts, 7);

            Assert.StartsWith("loyw3v28", o.Id);
            Assert.Equal(("My notes", 1700000000000L), (o.Title, o.At));
            Assert.Equal(($"own-{o.Id}.1", "My notes (2/2)", "second", "hindi"), (last.Id, last.Title, last.Text, last.Language));
            Assert.Equal((o.Id, 1), OwnText.ParseOwnId(last.Id));
            // With a single part the title has no "(n/m)" suffix.
            Assert.Equal("My notes", OwnText.OwnPassage(o, new List<string> { "only" }, -1).Title);
            // A blank title falls back to the first six words of the text.
            Assert.Equal("One two three four five six", OwnText.Make(" ", "One two three four five six seven", "english", 1).Title);
        }

        [Fact]
        public void ForStoreKeepsTenAndStaysWithinTheStoredSize()
        {
            OwnTextItem Item(int chars) => new OwnTextItem { Id = chars.ToString(), Text = new string('a', chars) };
            var big = new List<OwnTextItem> { Item(500000), Item(1) };
            var mixed = new List<OwnTextItem> { Item(300000), Item(99999), Item(2), Item(1) };
            var many = Enumerable.Range(1, 12).Select(Item).ToList();

            // A first item larger than the store is still kept on its own; the 1-character item
            // after it is not.
            Assert.Equal(new[] { "500000" }, OwnText.ForStore(big).Select(x => x.Id));
            // 300000 + 99999 = 399999 characters are kept, while adding the 2-character item would
            // make 400001.
            Assert.Equal(new[] { "300000", "99999" }, OwnText.ForStore(mixed).Select(x => x.Id));
            Assert.Equal(10, OwnText.ForStore(many).Count);
        }
    }
}
