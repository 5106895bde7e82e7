// Stand-in for Android.Graphics and Android.Graphics.Drawables (Xamarin.Android binding names):
// colors, rectangles and points as plain values; drawables name their resource, and bitmaps are
// decoded from the app's drawable files with SkiaSharp when their pixels are asked for.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Android.Content.Res;
using SkiaSharp;

namespace Android.Graphics
{
    public struct Color : IEquatable<Color>
    {
        private readonly uint _argb;

        public Color(int argb)
        {
            _argb = unchecked((uint)argb);
        }

        public Color(int r, int g, int b) : this(r, g, b, 255)
        {
        }

        public Color(int r, int g, int b, int a)
        {
            _argb = (uint)((a & 0xff) << 24 | (r & 0xff) << 16 | (g & 0xff) << 8 | (b & 0xff));
        }

        public byte A => (byte)(_argb >> 24);
        public byte R => (byte)(_argb >> 16);
        public byte G => (byte)(_argb >> 8);
        public byte B => (byte)_argb;

        public static Color Black => new Color(0, 0, 0);
        public static Color White => new Color(255, 255, 255);
        public static Color Transparent => new Color(0);
        public static Color Red => new Color(255, 0, 0);
        public static Color Green => new Color(0, 255, 0);
        public static Color Blue => new Color(0, 0, 255);
        public static Color Gray => new Color(0x88, 0x88, 0x88);

        public static Color Rgb(int r, int g, int b) => new Color(r, g, b);

        public static Color Argb(int a, int r, int g, int b) => new Color(r, g, b, a);

        /// <summary>#RGB, #ARGB, #RRGGBB or #AARRGGBB.</summary>
        public static Color ParseColor(string text)
        {
            // This accepts more than Android's parseColor, which needs the leading # and reads
            // only 6 or 8 hex digits or a color name such as "red". Here # is optional,
            // surrounding blanks are trimmed, and 3 or 4 digits are doubled, so #f80 becomes
            // ff8800 and then ffff8800. Names are not known: a 3- or 4-letter name is doubled as
            // hex and then throws FormatException from uint.Parse. Other bad lengths throw
            // ArgumentException where Android throws IllegalArgumentException.
            var hex = text?.Trim().TrimStart('#') ?? throw new ArgumentNullException(nameof(text));
            if (hex.Length == 3 || hex.Length == 4)
            {
                hex = string.Concat(hex.Select(c => new string(c, 2)));
            }
            if (hex.Length == 6)
            {
                hex = "ff" + hex;
            }
            if (hex.Length != 8)
            {
                throw new ArgumentException($"Unknown color '{text}'.");
            }
            return new Color(unchecked((int)uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture)));
        }

        public int ToArgb() => unchecked((int)_argb);

        public static implicit operator int(Color color) => color.ToArgb();

        public bool Equals(Color other) => _argb == other._argb;
        public override bool Equals(object obj) => obj is Color c && Equals(c);
        public override int GetHashCode() => (int)_argb;
        public static bool operator ==(Color a, Color b) => a.Equals(b);
        public static bool operator !=(Color a, Color b) => !a.Equals(b);
        public override string ToString() => $"#{_argb:x8}";
    }

    public enum Format
    {
        Unknown = 0,
        Rgba8888 = 1,
        Rgbx8888 = 2,
        Rgb888 = 3,
        Rgb565 = 4,
        Translucent = -3,
        Transparent = -2,
        Opaque = -1,
    }

    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldItalic = 3,
    }

    public class Typeface : Java.Lang.Object
    {
        private Typeface(TypefaceStyle style)
        {
            Style = style;
        }

        public TypefaceStyle Style { get; }
        public bool IsBold => (Style & TypefaceStyle.Bold) != 0;

        public static Typeface Default { get; } = new Typeface(TypefaceStyle.Normal);
        public static Typeface DefaultBold { get; } = new Typeface(TypefaceStyle.Bold);

        /// <summary>
        /// The family argument is ignored in this stub, so the result has only the style. Android
        /// derives the new typeface from the given family.
        /// </summary>
        public static Typeface Create(Typeface family, TypefaceStyle style) => new Typeface(style);
    }

    public class PointF : Java.Lang.Object
    {
        public float X;
        public float Y;

        public PointF()
        {
        }

        public PointF(float x, float y)
        {
            X = x;
            Y = y;
        }

        public void Set(float x, float y)
        {
            X = x;
            Y = y;
        }
    }

    public class Rect : Java.Lang.Object
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public Rect()
        {
        }

        public Rect(int left, int top, int right, int bottom)
        {
            Set(left, top, right, bottom);
        }

        public int Width() => Right - Left;
        public int Height() => Bottom - Top;
        public int CenterX() => (Left + Right) / 2;
        public int CenterY() => (Top + Bottom) / 2;

        public void Set(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public static bool Intersects(Rect a, Rect b) => a.Left < b.Right && b.Left < a.Right && a.Top < b.Bottom && b.Top < a.Bottom;

        public override string ToString() => $"Rect({Left}, {Top} - {Right}, {Bottom})";
    }

    /// <summary>Pixels decoded from an image file with SkiaSharp.</summary>
    public class Bitmap : Java.Lang.Object
    {
        private readonly SKBitmap _bitmap;

        internal Bitmap(SKBitmap bitmap)
        {
            _bitmap = bitmap;
        }

        public int Width => _bitmap.Width;
        public int Height => _bitmap.Height;

        /// <summary>The ARGB color of a pixel.</summary>
        public int GetPixel(int x, int y)
        {
            // Out-of-range coordinates throw ArgumentOutOfRangeException here, while Android's
            // getPixel throws IllegalArgumentException.
            if (x < 0 || y < 0 || x >= Width || y >= Height)
            {
                throw new ArgumentOutOfRangeException(nameof(x), "x and y must be inside the bitmap.");
            }
            return unchecked((int)(uint)_bitmap.GetPixel(x, y));
        }

        internal static Bitmap Decode(string path)
        {
            if (path == null || !File.Exists(path) || new FileInfo(path).Length == 0)
            {
                return null;
            }
            var decoded = SKBitmap.Decode(path);
            return decoded == null ? null : new Bitmap(decoded);
        }

        /// <summary>The image file of a drawable or mipmap resource (drawable*/name.png …), or null.</summary>
        internal static string FindImageFile(int resId)
        {
            if (!ResourceRegistry.TryGetName(resId, out var kind, out var name) || (kind != "drawable" && kind != "mipmap"))
            {
                return null;
            }
            var root = ResourceRegistry.ResourcesDirectory;
            if (!Directory.Exists(root))
            {
                return null;
            }
            // Directories are tried by shortest name first, so plain drawable wins over
            // drawable-hdpi or drawable-v21. Android instead chooses the folder that best matches
            // the device's density and configuration.
            return Directory.GetDirectories(root, kind + "*")
                .OrderBy(d => d.Length)
                .SelectMany(d => Directory.GetFiles(d, name + ".*"))
                .FirstOrDefault(f => !f.EndsWith(".xml", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>True for a drawable resource written as a &lt;shape&gt; in XML (Android inflates it as a GradientDrawable).</summary>
        internal static bool IsShape(int resId)
        {
            if (!ResourceRegistry.TryGetName(resId, out var kind, out var name) || kind != "drawable" || !Directory.Exists(ResourceRegistry.ResourcesDirectory))
            {
                return false;
            }
            var file = Directory.GetDirectories(ResourceRegistry.ResourcesDirectory, kind + "*").OrderBy(d => d.Length).Select(d => Path.Combine(d, name + ".xml")).FirstOrDefault(File.Exists);
            return file != null && System.Xml.Linq.XDocument.Load(file).Root?.Name.LocalName == "shape";
        }
    }

    public static class BitmapFactory
    {
        /// <summary>The decoded drawable, or null when it is no image file (as Android).</summary>
        public static Bitmap DecodeResource(Resources res, int id) => Bitmap.Decode(Bitmap.FindImageFile(id));
    }
}

namespace Android.Graphics.Drawables
{
    /// <summary>A drawable; ResourceId names the resource it came from (0 when made in code).</summary>
    public class Drawable : Java.Lang.Object
    {
        public Drawable()
        {
        }

        public Drawable(int resourceId)
        {
            ResourceId = resourceId;
        }

        public int ResourceId { get; }

        /// <summary>The drawable of a resource: a BitmapDrawable for image files, a plain one otherwise.</summary>
        public static Drawable FromResource(int resId)
        {
            if (resId == 0)
            {
                return null;
            }
            var file = Bitmap.FindImageFile(resId);
            return file != null ? new BitmapDrawable(resId, file) : Bitmap.IsShape(resId) ? new GradientDrawable(resId) : new Drawable(resId);
        }

        internal static Drawable FromAttribute(string value)
        {
            value = value.Trim();
            if (value.StartsWith("#", StringComparison.Ordinal))
            {
                return new ColorDrawable(Color.ParseColor(value));
            }
            if (value.StartsWith("@color/", StringComparison.Ordinal))
            {
                var resolved = ResourceRegistry.ResolveValue(value);
                return resolved.StartsWith("#", StringComparison.Ordinal) ? new ColorDrawable(Color.ParseColor(resolved)) : null;
            }
            return FromResource(ResourceRegistry.GetIdentifier(value, null));
        }

        public override string ToString() => ResourceId != 0 ? ResourceRegistry.GetName(ResourceId) ?? base.ToString() : base.ToString();
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }

        public override string ToString() => Color.ToString();
    }

    public class BitmapDrawable : Drawable
    {
        private readonly string _file;
        private Bitmap _bitmap;
        private bool _decoded;

        public BitmapDrawable(Bitmap bitmap)
        {
            _bitmap = bitmap;
            _decoded = true;
        }

        internal BitmapDrawable(int resourceId, string file) : base(resourceId)
        {
            _file = file;
        }

        public Bitmap Bitmap
        {
            get
            {
                if (!_decoded)
                {
                    _decoded = true;
                    _bitmap = Bitmap.Decode(_file);
                }
                return _bitmap;
            }
        }
    }

    public class GradientDrawable : Drawable
    {
        public GradientDrawable()
        {
        }

        public GradientDrawable(int resourceId) : base(resourceId)
        {
        }

        public int StrokeWidth { get; private set; }
        public Color StrokeColor { get; private set; }
        public Color Color { get; private set; }

        public void SetStroke(int width, Color color)
        {
            StrokeWidth = width;
            StrokeColor = color;
        }

        public void SetColor(int argb) => Color = new Color(argb);
    }
}
