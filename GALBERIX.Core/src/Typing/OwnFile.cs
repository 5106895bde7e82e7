using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using GALBERIX.Core.Text;

namespace GALBERIX.Core.Typing
{
	// What opening a file can report. Code is stable; the message is written
	// by the window that shows it, in its UI language.
	public sealed class OwnFileError : Exception
	{
		public readonly string Code;
		public OwnFileError(string code) : base(code) { Code = code; }
	}

	// Reading the file the candidate chose as their own text. Given bytes and
	// back the paragraphs, with every way a file can be broken answered by
	// reason.
	public static class OwnFile
	{
		private const int MB = 1048576;
		private const int MaxXml = 12 * MB;
		public const long MaxPixels = 50L * 800 * 1000;

		// Which kind of file the bytes are, judging them rather than their
		// name.
		public static string KindOf(byte[] all)
		{
			byte[] head = all.Take(1024).ToArray();
			bool H(int at, byte[] sig) { return head.Length >= at + sig.Length && sig.Select((x, j) => head[at + j] == x).All(ok => ok); }
			string asText = new string(head.Select(x => (char)x).ToArray());
			string kind;
			if (asText.Contains("%PDF-")) kind = "pdf";
			else if (H(0, new byte[] { 0x50, 0x4B, 0x03, 0x04 })) kind = "docx";
			else if (H(0, new byte[] { 0x89, 0x50, 0x4E, 0x47 }) || H(0, new byte[] { 0xFF, 0xD8, 0xFF })) kind = "image";
			else if (H(0, new byte[] { 0xD0, 0xCF, 0x11, 0xE0 })) throw new OwnFileError("olddoc");
			else if (all.Length == 0 || head.Any(x => x < 9 || (x > 13 && x < 32))) throw new OwnFileError(all.Length == 0 ? "empty" : "type");
			else kind = "text";
			long cap = kind == "pdf" ? 20 * MB : kind == "docx" ? 10 * MB : kind == "image" ? MaxXml : 2 * MB;
			if (all.Length > cap) throw new OwnFileError("size");
			return kind;
		}

		public static long Pixels(byte[] b)
		{
			int U16(int at) { return at + 1 >= b.Length ? 0 : b[at] << 8 | b[at + 1]; }
			if (b.Length > 0 && b[0] == 0x89) return (U16(16) * 65536L + U16(18)) * (U16(20) * 65536L + U16(22));
			int i = 2;
			while (i + 9 < b.Length)
			{
				if (b[i] != 0xFF) return 0;
				int m = b[i + 1]; if (m == 0xFF) { i += 1; continue; }
				if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC) return U16(i + 5) * (long)U16(i + 7);
				i += 2 + U16(i + 2);
			}
			return 0;
		}

		// The file's kind and bytes, or OwnFileError.
		public static (string kind, byte[] bytes) Open(string path)
		{
			byte[] bytes;
			try { if (new FileInfo(path).Length > 20 * MB) throw new OwnFileError("size"); bytes = File.ReadAllBytes(path); }
			catch (IOException) { throw new OwnFileError("broken"); }
			catch (UnauthorizedAccessException) { throw new OwnFileError("broken"); }
			string kind = KindOf(bytes);
			if (kind == "image" && Pixels(bytes.Take(512 * 1024).ToArray()) > MaxPixels) throw new OwnFileError("pixels");
			return (kind, bytes);
		}

		// The text in the chosen file and its name without the extension, or
		// OwnFileError when the file cannot give any.
		public static (string text, string title) Read(string path)
		{
			byte[] bytes;
			try
			{
				// Size first: a multi-GB file never becomes an array.
				if (new FileInfo(path).Length > 20 * MB) throw new OwnFileError("size");
				bytes = File.ReadAllBytes(path);
			}
			catch (IOException) { throw new OwnFileError("broken"); }
			catch (UnauthorizedAccessException) { throw new OwnFileError("broken"); }
			string kind = KindOf(bytes);
			string text;
			switch (kind)
			{
				case "docx": text = DocxText(bytes); break;
				case "text": text = new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF'); break;
				default: throw new OwnFileError("later");
			}
			if (Js(text).Length == 0) throw new OwnFileError("empty");
			return (text, Path.GetFileNameWithoutExtension(path));
		}

		private static string Js(string s) { return GALBERIX.Core.Text.Js.Trim(s); }

		private static readonly Regex Parts = new Regex(@"<w:t(?:\s[^>]*)?>([^<]*)</w:t>|<w:tab\s*/>|<w:(?:br|cr)(?:\s[^>]*)?/>|</w:p>");
		private static readonly Regex Entity = new Regex(@"&(?:#x([0-9a-f]{1,6})|#(\d{1,7})|(\w+));", RegexOptions.IgnoreCase);

		// The words in a document's XML, with its tabs and breaks as the
		// spaces they are and each paragraph on its own line.
		public static string DocxText(byte[] bytes)
		{
			try
			{
				using (var zip = new ZipArchive(new MemoryStream(bytes), ZipArchiveMode.Read))
				{
					var doc = zip.GetEntry("word/document.xml");
					if (doc == null) throw new OwnFileError("type");
					if (doc.Length > MaxXml) throw new OwnFileError("size");
					using (var reader = new StreamReader(doc.Open(), Encoding.UTF8))
						return DocxXmlText(reader.ReadToEnd());
				}
			}
			catch (InvalidDataException) { throw new OwnFileError("broken"); }
		}

		public static string DocxXmlText(string xml)
		{
			var sb = new StringBuilder();
			foreach (Match m in Parts.Matches(xml))
			{
				if (m.Value == "</w:p>") sb.Append('\n');
				else if (!m.Groups[1].Success) sb.Append(' ');
				else sb.Append(Entity.Replace(m.Groups[1].Value, e =>
				{
					if (e.Groups[3].Success)
					{
						switch (e.Groups[3].Value)
						{
							case "lt": return "<";
							case "gt": return ">";
							case "amp": return "&";
							case "quot": return "\"";
							case "apos": return "'";
							// Unknown names stay as written.
							default: return e.Value;
						}
					}
					long v = e.Groups[1].Success ? Convert.ToInt64(e.Groups[1].Value, 16) : long.Parse(e.Groups[2].Value);
					// An invalid or surrogate reference becomes empty.
					if (v <= 0 || v > 0x10FFFF || (v >= 0xD800 && v <= 0xDFFF)) return "";
					return char.ConvertFromUtf32((int)v);
				}));
			}
			return Js(sb.ToString());
		}
	}
}
