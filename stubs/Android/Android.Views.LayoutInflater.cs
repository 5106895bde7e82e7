// Stand-in for Android.Views.LayoutInflater (Xamarin.Android binding names): builds view trees
// from the app's plain layout XML files (Resources/layout/<name>.xml, see ResourceRegistry).
// Plain element names are Android's widgets (Android.Widget, Android.Views, Android.Webkit);
// dotted names are looked up among the loaded view classes, case-insensitively, by class name and
// as many trailing namespace parts as match (galberix.droid.GTImageView, androidx.recyclerview.
// widget.RecyclerView, com.facebook.login.widget.LoginButton). Views are made through their
// (Context, IAttributeSet) constructor, which reads the element's attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Util;

namespace Android.Views
{
    public class InflateException : Exception
    {
        public InflateException(string message, Exception inner = null) : base(message, inner)
        {
        }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        private static readonly string[] DefaultNamespaces = { "Android.Widget", "Android.Views", "Android.Webkit" };
        private static readonly Dictionary<string, Type> TypeCache = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        private static List<Type> _viewTypes;
        private static int _assemblyCount;

        public LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        /// <summary>
        /// Each call makes a new inflater here, while Android's From returns the inflater the
        /// context supplies as a system service.
        /// </summary>
        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public static LayoutInflater FromContext(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        /// <summary>
        /// Builds the layout's view tree. With a root and attachToRoot the tree is added to root
        /// and root is returned; otherwise the tree's top view (with root's kind of LayoutParams
        /// when a root is given).
        /// </summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var path = ResourceRegistry.GetLayoutPath(resource);
            if (!File.Exists(path))
            {
                throw new InflateException($"Layout file {path} (resource 0x{resource:x8}) not found.");
            }
            return InflateFile(path, root, attachToRoot);
        }

        /// <summary>Builds the view tree of a layout XML file given by path.</summary>
        public View InflateFile(string path, ViewGroup root, bool attachToRoot)
        {
            var document = XDocument.Load(path, LoadOptions.SetLineInfo);
            return InflateElement(document.Root, Path.GetFileName(path), root, attachToRoot);
        }

        private View InflateElement(XElement element, string source, ViewGroup root, bool attachToRoot)
        {
            var attrs = new XmlAttributeSet(element, source);
            if (element.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot)
                {
                    throw new InflateException($"{attrs.PositionDescription}: <merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                }
                InflateChildren(element, source, root);
                return root;
            }
            var view = CreateView(element, attrs);
            ViewGroup.LayoutParams layoutParams = null;
            if (root != null)
            {
                layoutParams = root.GenerateLayoutParams(attrs);
                if (!attachToRoot)
                {
                    view.LayoutParameters = layoutParams;
                }
            }
            InflateChildren(element, source, view);
            if (root != null && attachToRoot)
            {
                root.AddView(view, layoutParams);
                return root;
            }
            // With no root, this stub still gives the top view LayoutParams from layout_width and
            // layout_height. Android leaves them null in that case.
            if (view.LayoutParameters == null)
            {
                view.LayoutParameters = new ViewGroup.LayoutParams(
                    ViewGroup.LayoutParams.ReadSize(Context, attrs, "layout_width"),
                    ViewGroup.LayoutParams.ReadSize(Context, attrs, "layout_height"));
            }
            return view;
        }

        private void InflateChildren(XElement element, string source, View parentView)
        {
            // requestFocus and tag elements are dropped here. On Android, requestFocus gives the
            // parent focus and tag sets a keyed tag on the parent.
            var children = element.Elements().Where(e => e.Name.LocalName != "requestFocus" && e.Name.LocalName != "tag").ToList();
            if (children.Count == 0)
            {
                return;
            }
            if (!(parentView is ViewGroup parent))
            {
                throw new InflateException($"{source}: <{element.Name.LocalName}> is not a ViewGroup ({parentView.GetType().FullName}) but has child elements.");
            }
            foreach (var child in children)
            {
                if (child.Name.LocalName == "include")
                {
                    Include(child, source, parent);
                    continue;
                }
                if (child.Name.LocalName == "merge")
                {
                    throw new InflateException($"{source}: <merge /> must be the root element.");
                }
                var attrs = new XmlAttributeSet(child, source);
                var view = CreateView(child, attrs);
                var layoutParams = parent.GenerateLayoutParams(attrs);
                InflateChildren(child, source, view);
                parent.AddView(view, layoutParams);
            }
        }

        private void Include(XElement include, string source, ViewGroup parent)
        {
            var layout = (string)include.Attribute("layout");
            var id = ResourceRegistry.GetIdentifier(layout, "layout");
            if (id == 0)
            {
                throw new InflateException($"{source}: <include> names an unknown layout '{layout}'.");
            }
            var path = ResourceRegistry.GetLayoutPath(id);
            var root = XDocument.Load(path, LoadOptions.SetLineInfo).Root;
            if (root.Name.LocalName == "merge")
            {
                InflateChildren(root, Path.GetFileName(path), parent);
                return;
            }
            var view = InflateElement(root, Path.GetFileName(path), parent, false);
            var includeAttrs = new XmlAttributeSet(include, source);
            var includeId = includeAttrs.GetAttributeResourceValue(XmlNamespaces.Android, "id", 0);
            if (includeId != 0)
            {
                view.Id = includeId;
            }
            switch (includeAttrs.GetAttributeValue(XmlNamespaces.Android, "visibility"))
            {
                case "visible": view.Visibility = ViewStates.Visible; break;
                case "invisible": view.Visibility = ViewStates.Invisible; break;
                case "gone": view.Visibility = ViewStates.Gone; break;
            }
            if (includeAttrs.GetAttributeValue(XmlNamespaces.Android, "layout_width") != null)
            {
                view.LayoutParameters = parent.GenerateLayoutParams(includeAttrs);
            }
            parent.AddView(view, view.LayoutParameters);
        }

        private View CreateView(XElement element, XmlAttributeSet attrs)
        {
            var name = element.Name.LocalName == "view" ? (string)element.Attribute("class") : element.Name.LocalName;
            var type = ResolveViewType(name) ?? throw new InflateException($"{attrs.PositionDescription}: no view class for <{name}>.");
            var constructor = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            try
            {
                if (constructor != null)
                {
                    return (View)constructor.Invoke(new object[] { Context, attrs });
                }
                // This fallback to a (Context) constructor is the stub's own. Android needs the
                // (Context, AttributeSet) constructor and throws an InflateException when it is
                // missing.
                var plain = type.GetConstructor(new[] { typeof(Context) })
                            ?? throw new InflateException($"{attrs.PositionDescription}: {type.FullName} has no (Context, IAttributeSet) constructor.");
                return (View)plain.Invoke(new object[] { Context });
            }
            catch (TargetInvocationException e)
            {
                throw new InflateException($"{attrs.PositionDescription}: error inflating class {type.FullName}: {e.InnerException?.Message}", e.InnerException);
            }
        }

        /// <summary>The view class a layout element name stands for (null when none is loaded).</summary>
        public static Type ResolveViewType(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            lock (TypeCache)
            {
                var assemblyCount = AppDomain.CurrentDomain.GetAssemblies().Length;
                if (_viewTypes == null || assemblyCount != _assemblyCount)
                {
                    _viewTypes = LoadViewTypes();
                    _assemblyCount = assemblyCount;
                    TypeCache.Clear();
                }
                if (TypeCache.TryGetValue(name, out var cached))
                {
                    return cached;
                }
                var type = name.Contains('.') ? ByDottedName(name) : ByPlainName(name);
                if (type != null)
                {
                    TypeCache[name] = type;
                }
                return type;
            }
        }

        private static Type ByPlainName(string name)
        {
            var own = typeof(View).Assembly;
            foreach (var ns in DefaultNamespaces)
            {
                var type = own.GetType(ns + "." + name);
                if (type != null && typeof(View).IsAssignableFrom(type))
                {
                    return type;
                }
            }
            // Any loaded view class with this simple name, in any namespace, is taken here.
            // Android only tries its fixed packages and fails otherwise.
            return _viewTypes.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        private static Type ByDottedName(string name)
        {
            var parts = name.Split('.');
            Type best = null;
            var bestScore = 0;
            foreach (var type in _viewTypes)
            {
                var typeParts = type.FullName.Replace('+', '.').Split('.');
                var score = 0;
                while (score < parts.Length && score < typeParts.Length
                       && string.Equals(parts[parts.Length - 1 - score], typeParts[typeParts.Length - 1 - score], StringComparison.OrdinalIgnoreCase))
                {
                    score++;
                }
                // A match on the class name alone (score 1) is enough here, so a dotted name with
                // an unknown package still yields a view. Android would not find the class.
                if (score > bestScore)
                {
                    best = type;
                    bestScore = score;
                }
            }
            return best;
        }

        private static List<Type> LoadViewTypes()
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic)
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
                .Where(t => !t.IsAbstract && !t.ContainsGenericParameters && typeof(View).IsAssignableFrom(t))
                .ToList();
        }
    }
}
