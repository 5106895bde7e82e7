// Stand-in for Android.Content.Res (Xamarin.Android binding names): resources come from the app's
// generated Resource class (ids, found by reflection) and its Resources/ folder (layout XML,
// values XML), registered in ResourceRegistry by the host or found among the loaded assemblies.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Util;

namespace Android.Content.Res
{
    /// <summary>
    /// Resource ids and values of the running app. The host calls <see cref="Register"/> with the
    /// app's generated Resource class (and, optionally, the folder holding layout/ and values/);
    /// without it the first lookup scans the loaded assemblies for a type named Resource with a
    /// nested Layout or Id class, and reads Resources/ beside the program.
    /// </summary>
    public static class ResourceRegistry
    {
        private static readonly Dictionary<string, string> KindToClass = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["anim"] = "Animation", ["animator"] = "Animator", ["array"] = "Array", ["attr"] = "Attribute",
            ["bool"] = "Boolean", ["color"] = "Color", ["dimen"] = "Dimension", ["drawable"] = "Drawable",
            ["font"] = "Font", ["id"] = "Id", ["integer"] = "Integer", ["layout"] = "Layout", ["menu"] = "Menu",
            ["mipmap"] = "Mipmap", ["raw"] = "Raw", ["string"] = "String", ["style"] = "Style",
            ["styleable"] = "Styleable", ["xml"] = "Xml",
        };

        private static readonly object Lock = new object();
        private static Type _resourceClass;
        private static string _resourcesDirectory;
        private static string _assetsDirectory;
        private static Dictionary<(string kind, string name), int> _ids;
        private static Dictionary<int, (string kind, string name)> _names;
        private static List<(string name, int[] attrs, Dictionary<int, string> indexNames)> _styleables;
        private static Dictionary<(string kind, string name), string> _values;
        private static Dictionary<string, Dictionary<string, int>> _attrEnums;

        /// <summary>The folder holding layout/ and values/ (default: Resources beside the program).</summary>
        public static string ResourcesDirectory
        {
            get => _resourcesDirectory ?? Path.Combine(AppContext.BaseDirectory, "Resources");
            set
            {
                lock (Lock)
                {
                    _resourcesDirectory = value;
                    _values = null;
                    _attrEnums = null;
                }
            }
        }

        /// <summary>The folder AssetManager.Open reads (default: Assets beside the program).</summary>
        public static string AssetsDirectory
        {
            get => _assetsDirectory ?? Path.Combine(AppContext.BaseDirectory, "Assets");
            set => _assetsDirectory = value;
        }

        public static Type ResourceClass
        {
            get
            {
                EnsureIds();
                return _resourceClass;
            }
        }

        public static void Register(Type resourceClass, string resourcesDirectory = null, string assetsDirectory = null)
        {
            lock (Lock)
            {
                _resourceClass = resourceClass ?? throw new ArgumentNullException(nameof(resourceClass));
                _ids = null;
                _names = null;
                _styleables = null;
                if (resourcesDirectory != null)
                {
                    _resourcesDirectory = resourcesDirectory;
                }
                if (assetsDirectory != null)
                {
                    _assetsDirectory = assetsDirectory;
                }
                _values = null;
                _attrEnums = null;
            }
        }

        /// <summary>The id of a resource ("drawable", "name"); also takes "@drawable/name" and "pkg:drawable/name". 0 when unknown.</summary>
        public static int GetIdentifier(string name, string defType)
        {
            if (string.IsNullOrEmpty(name))
            {
                return 0;
            }
            var kind = defType;
            var n = name.TrimStart('@').Replace("+", string.Empty);
            var colon = n.IndexOf(':');
            if (colon >= 0)
            {
                n = n.Substring(colon + 1);
            }
            var slash = n.IndexOf('/');
            if (slash >= 0)
            {
                kind = n.Substring(0, slash);
                n = n.Substring(slash + 1);
            }
            if (string.IsNullOrEmpty(kind))
            {
                return 0;
            }
            EnsureIds();
            return _ids.TryGetValue((kind.ToLowerInvariant(), n), out var id) ? id : 0;
        }

        public static bool TryGetName(int id, out string kind, out string name)
        {
            EnsureIds();
            if (_names.TryGetValue(id, out var entry))
            {
                kind = entry.kind;
                name = entry.name;
                return true;
            }
            kind = name = null;
            return false;
        }

        /// <summary>The resource's name ("mainPageContainer" for Resource.Id.mainPageContainer), or null.</summary>
        public static string GetName(int id) => TryGetName(id, out _, out var name) ? name : null;

        /// <summary>The path of the layout file of a Resource.Layout id.</summary>
        public static string GetLayoutPath(int layoutId)
        {
            if (!TryGetName(layoutId, out var kind, out var name) || kind != "layout")
            {
                throw new Resources.NotFoundException($"No layout resource with id 0x{layoutId:x8}.");
            }
            return Path.Combine(ResourcesDirectory, "layout", name + ".xml");
        }

        /// <summary>A value of values/*.xml ("string", "app_name"), or null.</summary>
        public static string GetValue(string kind, string name)
        {
            EnsureValues();
            return _values.TryGetValue((kind, name), out var value) ? value : null;
        }

        public static string GetValue(int id) => TryGetName(id, out var kind, out var name) ? GetValue(kind, name) : null;

        /// <summary>Resolves references such as @string/x, @color/x (one level after another) to their value.</summary>
        public static string ResolveValue(string raw)
        {
            for (var i = 0; i < 8 && raw != null && raw.StartsWith("@", StringComparison.Ordinal) && raw.Contains('/'); i++)
            {
                var body = raw.Substring(1);
                var colon = body.IndexOf(':');
                if (colon >= 0)
                {
                    body = body.Substring(colon + 1);
                }
                var slash = body.IndexOf('/');
                var value = GetValue(body.Substring(0, slash), body.Substring(slash + 1));
                if (value == null)
                {
                    return raw;
                }
                raw = value;
            }
            return raw;
        }

        /// <summary>The integer an enum or flag name stands for in the attr's declaration (attrs.xml).</summary>
        public static bool TryGetAttrEnum(string attrName, string value, out int result)
        {
            EnsureValues();
            result = 0;
            if (!_attrEnums.TryGetValue(attrName, out var map))
            {
                return false;
            }
            var found = false;
            foreach (var part in value.Split('|'))
            {
                if (map.TryGetValue(part.Trim(), out var v))
                {
                    result |= v;
                    found = true;
                }
            }
            return found;
        }

        /// <summary>The attribute name at an index of a styleable array (Resource.Styleable.X): "title" or "android:text".</summary>
        public static string GetAttrName(int[] styleable, int index)
        {
            if (styleable == null || index < 0 || index >= styleable.Length)
            {
                return null;
            }
            EnsureIds();
            if (_names.TryGetValue(styleable[index], out var entry) && entry.kind == "attr")
            {
                return entry.name;
            }
            var match = _styleables.FirstOrDefault(s => ReferenceEquals(s.attrs, styleable));
            if (match.attrs == null)
            {
                match = _styleables.FirstOrDefault(s => s.attrs.SequenceEqual(styleable));
            }
            if (match.attrs != null && match.indexNames.TryGetValue(index, out var attrName))
            {
                return attrName.StartsWith("android_", StringComparison.Ordinal) ? "android:" + attrName.Substring(8) : attrName;
            }
            return null;
        }

        internal static Stream OpenAsset(string fileName) => File.OpenRead(Path.Combine(AssetsDirectory, fileName));

        private static void EnsureIds()
        {
            lock (Lock)
            {
                if (_ids != null)
                {
                    return;
                }
                if (_resourceClass == null)
                {
                    _resourceClass = FindResourceClass();
                }
                var ids = new Dictionary<(string, string), int>();
                var names = new Dictionary<int, (string, string)>();
                var styleables = new List<(string, int[], Dictionary<int, string>)>();
                if (_resourceClass != null)
                {
                    var classToKind = KindToClass.ToDictionary(p => p.Value, p => p.Key);
                    foreach (var nested in _resourceClass.GetNestedTypes(BindingFlags.Public))
                    {
                        if (!classToKind.TryGetValue(nested.Name, out var kind))
                        {
                            continue;
                        }
                        var fields = nested.GetFields(BindingFlags.Public | BindingFlags.Static);
                        if (kind == "styleable")
                        {
                            foreach (var array in fields.Where(f => f.FieldType == typeof(int[])))
                            {
                                var indexNames = new Dictionary<int, string>();
                                foreach (var f in fields.Where(f => f.FieldType == typeof(int) && f.Name.StartsWith(array.Name + "_", StringComparison.Ordinal)))
                                {
                                    indexNames[(int)f.GetValue(null)] = f.Name.Substring(array.Name.Length + 1);
                                }
                                styleables.Add((array.Name, (int[])array.GetValue(null), indexNames));
                            }
                            continue;
                        }
                        foreach (var f in fields.Where(f => f.FieldType == typeof(int)))
                        {
                            var id = (int)f.GetValue(null);
                            ids[(kind, f.Name)] = id;
                            names.TryAdd(id, (kind, f.Name));
                        }
                    }
                }
                _names = names;
                _styleables = styleables;
                _ids = ids;
            }
        }

        private static Type FindResourceClass()
        {
            var own = typeof(ResourceRegistry).Assembly;
            var candidates = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a != own && !a.IsDynamic)
                .SelectMany(a =>
                {
                    try
                    {
                        return a.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        return e.Types.Where(t => t != null);
                    }
                })
                .Where(t => t.Name == "Resource" && t.GetNestedType("Layout") != null || t.Name == "Resource" && t.GetNestedType("Id") != null)
                .ToList();
            var entry = Assembly.GetEntryAssembly();
            return candidates.FirstOrDefault(t => t.Assembly == entry) ?? candidates.FirstOrDefault();
        }

        private static void EnsureValues()
        {
            lock (Lock)
            {
                if (_values != null)
                {
                    return;
                }
                var values = new Dictionary<(string, string), string>();
                var enums = new Dictionary<string, Dictionary<string, int>>();
                var folder = Path.Combine(ResourcesDirectory, "values");
                if (Directory.Exists(folder))
                {
                    foreach (var file in Directory.GetFiles(folder, "*.xml").OrderBy(f => f, StringComparer.Ordinal))
                    {
                        var root = XDocument.Load(file).Root;
                        if (root == null)
                        {
                            continue;
                        }
                        foreach (var e in root.Descendants())
                        {
                            var name = (string)e.Attribute("name");
                            if (name == null)
                            {
                                continue;
                            }
                            var kind = e.Name.LocalName;
                            if (kind == "item")
                            {
                                kind = (string)e.Attribute("type");
                            }
                            if (kind == "attr")
                            {
                                var map = e.Elements().Where(x => x.Name.LocalName == "enum" || x.Name.LocalName == "flag")
                                    .ToDictionary(x => (string)x.Attribute("name"), x => ParseInt((string)x.Attribute("value")));
                                if (map.Count > 0)
                                {
                                    enums[name] = map;
                                }
                                continue;
                            }
                            if (kind == null || e.HasElements && kind != "string")
                            {
                                continue;
                            }
                            values[(kind, name)] = kind == "string" ? UnescapeString(e.Value) : e.Value.Trim();
                        }
                    }
                }
                _attrEnums = enums;
                _values = values;
            }
        }

        internal static int ParseInt(string text)
        {
            text = text?.Trim() ?? string.Empty;
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                return unchecked((int)uint.Parse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
            }
            return int.Parse(text, CultureInfo.InvariantCulture);
        }

        private static string UnescapeString(string text)
        {
            text = text.Trim();
            if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"')
            {
                text = text.Substring(1, text.Length - 2);
            }
            return text.Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\n", "\n");
        }
    }

    public class Configuration : Java.Lang.Object
    {
        public Java.Util.Locale Locale { get; set; } = Java.Util.Locale.Default;
    }

    public class Resources : Java.Lang.Object
    {
        /// <summary>
        /// In this stub, System is one shared instance that resolves the app's own resources
        /// through ResourceRegistry, unlike Android, whose system Resources give access only to
        /// system resources.
        /// </summary>
        private static readonly Resources SystemResources = new Resources();

        public static Resources System => SystemResources;

        public Configuration Configuration { get; } = new Configuration();

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        /// <summary>
        /// The defPackage argument is ignored in this stub, unlike Android, which uses it as the
        /// package when the name carries none.
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage) => ResourceRegistry.GetIdentifier(name, defType);

        public string GetResourceEntryName(int resid) => ResourceRegistry.GetName(resid) ?? throw new NotFoundException($"Resource ID #0x{resid:x}");

        public string GetString(int resId)
        {
            if (ResourceRegistry.TryGetName(resId, out var kind, out var name) && kind == "string")
            {
                var value = ResourceRegistry.GetValue("string", name);
                if (value != null)
                {
                    return ResourceRegistry.ResolveValue(value);
                }
            }
            throw new NotFoundException($"String resource ID #0x{resId:x}");
        }

        /// <summary>
        /// The string is formatted with .NET composite formatting ({0}) in this stub, unlike
        /// Android, which uses Java format specifiers such as %s.
        /// </summary>
        public string GetString(int resId, params object[] formatArgs) => string.Format(CultureInfo.CurrentCulture, GetString(resId), formatArgs);

        /// <summary>
        /// The theme argument is ignored in this stub, unlike Android, which uses it to resolve
        /// theme attributes in the color.
        /// </summary>
        public Android.Graphics.Color GetColor(int id, Theme theme = null) => new Android.Graphics.Color(GetColorValue(id));

        internal int GetColorValue(int id)
        {
            var value = ResourceRegistry.ResolveValue(ResourceRegistry.GetValue(id));
            if (value == null)
            {
                throw new NotFoundException($"Color resource ID #0x{id:x}");
            }
            return Android.Graphics.Color.ParseColor(value).ToArgb();
        }

        public float GetDimension(int id)
        {
            var value = ResourceRegistry.ResolveValue(ResourceRegistry.GetValue(id));
            if (value == null)
            {
                throw new NotFoundException($"Dimension resource ID #0x{id:x}");
            }
            return TypedValue.ParseDimension(value, DisplayMetrics);
        }

        /// <summary>
        /// Math.Round here rounds halves to even and can return 0 for a small non-zero dimension,
        /// unlike Android, which makes any non-zero dimension at least one pixel.
        /// </summary>
        public int GetDimensionPixelSize(int id) => (int)Math.Round(GetDimension(id));

        /// <summary>
        /// The theme is empty in this stub, unlike Android's, which holds and applies style
        /// attributes.
        /// </summary>
        public class Theme : Java.Lang.Object
        {
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }

    public class AssetManager : Java.Lang.Object
    {
        /// <summary>
        /// Assets are read from a folder on disk in this stub, unlike Android, which reads them
        /// from the packaged app.
        /// </summary>
        public Stream Open(string fileName) => ResourceRegistry.OpenAsset(fileName);
    }

    /// <summary>The attributes of one XML element read by the indices of a styleable array.</summary>
    public class TypedArray : Java.Lang.Object
    {
        private readonly IAttributeSet _set;
        private readonly int[] _attrs;

        public TypedArray(IAttributeSet set, int[] attrs)
        {
            _set = set;
            _attrs = attrs ?? new int[0];
        }

        public int Length() => _attrs.Length;

        public bool HasValue(int index) => Raw(index, out _) != null;

        public string GetString(int index)
        {
            var raw = Raw(index, out _);
            return raw == null ? null : ResourceRegistry.ResolveValue(raw);
        }

        public bool GetBoolean(int index, bool defValue)
        {
            var value = GetString(index);
            return value != null && bool.TryParse(value, out var b) ? b : defValue;
        }

        public int GetInteger(int index, int defValue)
        {
            var value = GetString(index);
            if (value == null)
            {
                return defValue;
            }
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i))
            {
                return i;
            }
            if (value.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                return ResourceRegistry.ParseInt(value);
            }
            Raw(index, out var attrName);
            return ResourceRegistry.TryGetAttrEnum(attrName, value, out var e) ? e : defValue;
        }

        public int GetInt(int index, int defValue) => GetInteger(index, defValue);

        public float GetFloat(int index, float defValue)
        {
            var value = GetString(index);
            return value != null && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : defValue;
        }

        public int GetResourceId(int index, int defValue)
        {
            var raw = Raw(index, out _);
            if (raw == null || !raw.StartsWith("@", StringComparison.Ordinal))
            {
                return defValue;
            }
            var id = ResourceRegistry.GetIdentifier(raw, null);
            return id != 0 ? id : defValue;
        }

        /// <summary>
        /// Recycle does nothing in this stub, unlike Android, which returns the array to a pool and
        /// throws if it is recycled twice.
        /// </summary>
        public void Recycle()
        {
        }

        /// <summary>
        /// Values are read only from the element's own attributes in this stub, unlike Android's
        /// TypedArray, which also falls back to style and theme defaults.
        /// </summary>
        private string Raw(int index, out string attrName)
        {
            attrName = ResourceRegistry.GetAttrName(_attrs, index);
            if (attrName == null || _set == null)
            {
                return null;
            }
            if (attrName.StartsWith("android:", StringComparison.Ordinal))
            {
                return _set.GetAttributeValue(XmlNamespaces.Android, attrName.Substring(8));
            }
            return _set.GetAttributeValue(XmlNamespaces.App, attrName) ?? _set.GetAttributeValue(null, attrName);
        }
    }
}
