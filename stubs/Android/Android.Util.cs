// Stand-in for Android.Util (Xamarin.Android binding names): attribute sets over layout XML,
// display metrics and dimension conversion; no device here.
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Android.Util
{
    public static class XmlNamespaces
    {
        public const string Android = "http://schemas.android.com/apk/res/android";
        /// <summary>Custom (app:) attributes; any namespace but Android's matches it.</summary>
        public const string App = "http://schemas.android.com/apk/res-auto";
    }

    /// <summary>The attributes of one layout XML element.</summary>
    public interface IAttributeSet
    {
        int AttributeCount { get; }
        string PositionDescription { get; }
        string GetAttributeName(int index);
        string GetAttributeValue(int index);
        /// <summary>The raw value of an attribute; namespace null matches any, <see cref="XmlNamespaces.App"/> any but Android's.</summary>
        string GetAttributeValue(string namespaceUri, string name);
        bool GetAttributeBooleanValue(string namespaceUri, string attribute, bool defaultValue);
        int GetAttributeIntValue(string namespaceUri, string attribute, int defaultValue);
        int GetAttributeResourceValue(string namespaceUri, string attribute, int defaultValue);
    }

    public sealed class XmlAttributeSet : IAttributeSet
    {
        private readonly XAttribute[] _attributes;

        public XmlAttributeSet(XElement element, string source = null)
        {
            Element = element;
            _attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToArray();
            var line = (element as System.Xml.IXmlLineInfo)?.HasLineInfo() == true ? ((System.Xml.IXmlLineInfo)element).LineNumber : 0;
            PositionDescription = $"{source ?? "layout"}:{line} <{element.Name.LocalName}>";
        }

        public XElement Element { get; }

        public int AttributeCount => _attributes.Length;

        public string PositionDescription { get; }

        public string GetAttributeName(int index) => _attributes[index].Name.LocalName;

        public string GetAttributeValue(int index) => _attributes[index].Value;

        public string GetAttributeValue(string namespaceUri, string name)
        {
            XAttribute match;
            if (namespaceUri == null)
            {
                match = _attributes.FirstOrDefault(a => a.Name.LocalName == name && a.Name.Namespace == XNamespace.None)
                        ?? _attributes.FirstOrDefault(a => a.Name.LocalName == name);
            }
            else if (namespaceUri == XmlNamespaces.App)
            {
                match = _attributes.FirstOrDefault(a => a.Name.LocalName == name && a.Name.NamespaceName != XmlNamespaces.Android && a.Name.Namespace != XNamespace.None);
            }
            else
            {
                match = _attributes.FirstOrDefault(a => a.Name.LocalName == name && a.Name.NamespaceName == namespaceUri);
            }
            return match?.Value;
        }

        public bool GetAttributeBooleanValue(string namespaceUri, string attribute, bool defaultValue)
        {
            var value = GetAttributeValue(namespaceUri, attribute);
            return value != null && bool.TryParse(value, out var b) ? b : defaultValue;
        }

        public int GetAttributeIntValue(string namespaceUri, string attribute, int defaultValue)
        {
            var value = GetAttributeValue(namespaceUri, attribute);
            // Only decimal text parses here. Android's attribute sets also read hex (0x…) and
            // #-prefixed values, which fall back to the default in this stub.
            return value != null && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : defaultValue;
        }

        public int GetAttributeResourceValue(string namespaceUri, string attribute, int defaultValue)
        {
            var value = GetAttributeValue(namespaceUri, attribute);
            var id = value == null ? 0 : Android.Content.Res.ResourceRegistry.GetIdentifier(value, null);
            return id != 0 ? id : defaultValue;
        }
    }

    /// <summary>
    /// A new instance here starts with fixed values: density 1, 160 dpi and 1080 by 1920 pixels. On
    /// Android a new DisplayMetrics holds zeros until something fills it, such as SetToDefaults or
    /// a display.
    /// </summary>
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 1f;
        public float ScaledDensity { get; set; } = 1f;
        public int DensityDpi { get; set; } = 160;
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
        Pt = 3,
        In = 4,
        Mm = 5,
    }

    public class TypedValue : Java.Lang.Object
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            switch (unit)
            {
                case ComplexUnitType.Dip: return value * metrics.Density;
                case ComplexUnitType.Sp: return value * metrics.ScaledDensity;
                // Pt, In and Mm are scaled by DensityDpi in this stub, but Android's TypedValue
                // scales these three by the metrics' Xdpi, so the results differ whenever Xdpi
                // differs from the density.
                case ComplexUnitType.Pt: return value * metrics.DensityDpi / 72f;
                case ComplexUnitType.In: return value * metrics.DensityDpi;
                case ComplexUnitType.Mm: return value * metrics.DensityDpi / 25.4f;
                default: return value;
            }
        }

        /// <summary>"12dp", "14sp", "3px" … in pixels.</summary>
        public static float ParseDimension(string text, DisplayMetrics metrics)
        {
            text = text.Trim();
            var units = new[] { ("dip", ComplexUnitType.Dip), ("dp", ComplexUnitType.Dip), ("sp", ComplexUnitType.Sp), ("px", ComplexUnitType.Px), ("pt", ComplexUnitType.Pt), ("in", ComplexUnitType.In), ("mm", ComplexUnitType.Mm) };
            foreach (var (suffix, unit) in units)
            {
                if (text.EndsWith(suffix, StringComparison.OrdinalIgnoreCase))
                {
                    return ApplyDimension(unit, float.Parse(text.Substring(0, text.Length - suffix.Length), CultureInfo.InvariantCulture), metrics);
                }
            }
            return float.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}
