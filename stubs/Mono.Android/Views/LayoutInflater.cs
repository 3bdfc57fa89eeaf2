// Stand-in for Mono.Android's Android.Views.LayoutInflater: builds views from the app's layout files (embedded resources), naming ids through the app's Resource class as aapt's R does.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Webkit;
using Android.Widget;

namespace Android.Views {
    public class LayoutInflater : Java.Lang.Object {
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        static readonly string[] Layouts = { "LinearLayout", "RelativeLayout", "FrameLayout", "ScrollView" };
        static readonly ConcurrentDictionary<Assembly, (Dictionary<int, string> Layouts, Dictionary<string, int> Ids)> Tables =
            new ConcurrentDictionary<Assembly, (Dictionary<int, string>, Dictionary<string, int>)>();
        readonly Context _context;

        internal LayoutInflater(Context context) {
            _context = context;
        }

        public View Inflate(int resource, ViewGroup root) {
            var view = Load(_context, resource);
            if (root == null)
                return view;
            root.Children.Add(view);
            return root;
        }

        internal static View Load(Context context, int layoutId) {
            var assembly = context.AppAssembly;
            var table = Tables.GetOrAdd(assembly, ReadResourceClass);
            if (!table.Layouts.TryGetValue(layoutId, out var name))
                throw new InvalidOperationException($"No layout with id 0x{layoutId:x8} in {assembly.GetName().Name}'s Resource.Layout");
            var file = "Resources/layout/" + name + ".xml";
            var resource = assembly.GetManifestResourceNames().FirstOrDefault(n => string.Equals(n, file, StringComparison.OrdinalIgnoreCase))
                ?? throw new InvalidOperationException($"{assembly.GetName().Name} embeds no layout file {file}");
            using (var stream = assembly.GetManifestResourceStream(resource))
                return Build(context, XDocument.Load(stream).Root, table.Ids);
        }

        static View Build(Context context, XElement element, Dictionary<string, int> ids) {
            var kind = element.Name.LocalName;
            View view;
            switch (kind) {
                case "TextView": view = new TextView(context); break;
                case "EditText": view = new EditText(context); break;
                case "Button": view = new Button(context); break;
                case "ImageButton": view = new ImageButton(context); break;
                case "ImageView": view = new ImageView(context); break;
                case "ListView": view = new ListView(context); break;
                case "WebView": view = new WebView(context); break;
                // A tag not listed here becomes a plain View, or a ViewGroup when it has child
                // elements; Android's inflater throws InflateException for a class it cannot find.
                default: view = Layouts.Contains(kind) || element.HasElements ? new ViewGroup(context) : new View(context); break;
            }
            view.Kind = kind;
            var id = (string)element.Attribute(AndroidNs + "id");
            if (id != null) {
                view.IdName = id.Substring(id.IndexOf('/') + 1);
                view.Id = ids.TryGetValue(view.IdName, out var value) ? value : -1;
            }
            // Only id, text and enabled are read from the file; Android applies every attribute
            // the view supports.
            if (view is TextView text)
                text.Text = (string)element.Attribute(AndroidNs + "text") ?? string.Empty;
            if ((string)element.Attribute(AndroidNs + "enabled") == "false")
                view.Enabled = false;
            // A ListView's child elements are skipped without error; Android throws when a layout
            // file gives an AdapterView children.
            if (view is ViewGroup group && !(view is ListView))
                foreach (var child in element.Elements())
                    group.Children.Add(Build(context, child, ids));
            return view;
        }

        // The type named Resource with nested Layout and Id classes of int constants (Resource.Designer.cs).
        static (Dictionary<int, string>, Dictionary<string, int>) ReadResourceClass(Assembly assembly) {
            var resource = assembly.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Layout") != null)
                ?? throw new InvalidOperationException(assembly.GetName().Name + " has no Resource class with layouts");
            var layouts = new Dictionary<int, string>();
            foreach (var (name, value) in Constants(resource.GetNestedType("Layout")))
                layouts[value] = name;
            return (layouts, Constants(resource.GetNestedType("Id")).ToDictionary(c => c.Name, c => c.Value));
        }

        static IEnumerable<(string Name, int Value)> Constants(Type type) {
            if (type == null)
                return Enumerable.Empty<(string, int)>();
            return type.GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(f => f.FieldType == typeof(int))
                .Select(f => (f.Name, (int)f.GetValue(null)));
        }
    }
}
