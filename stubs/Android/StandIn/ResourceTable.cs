// Stand-in for Android's resource table and package manifest: the app's Resource class (its R,
// value to name) read by reflection, the files and values under Resources/ in the output folder,
// and Properties/AndroidManifest.xml.
using Android.Views;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;

namespace StandIn
{
    public static class ResourceTable
    {
        public static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        static readonly Dictionary<string, string> kinds = new()
        {
            ["Layout"] = "layout", ["Id"] = "id", ["String"] = "string",
            ["Dimension"] = "dimen", ["Color"] = "color", ["Drawable"] = "drawable",
        };
        static readonly Dictionary<int, (string Kind, string Name)> byValue = new();
        static readonly Dictionary<(string Kind, string Name), int> byName = new();
        static readonly Dictionary<(string Kind, string Name), string> values = new();
        static readonly Dictionary<string, Type> viewTypes = new();
        static Assembly app;

        public static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");
        public static string PackageName { get; private set; }
        public static List<string> Authorities { get; private set; }

        public static void Load(Assembly appAssembly)
        {
            if (app == appAssembly)
                return;
            app = appAssembly;
            var resource = app.GetTypes().First(t => t.Name == "Resource" && !t.IsNested);
            foreach (var kind in resource.GetNestedTypes())
                foreach (var field in kind.GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    var key = (kinds[kind.Name], field.Name);
                    byValue[(int)field.GetValue(null)] = key;
                    byName[key] = (int)field.GetValue(null);
                }
            // Only the unqualified values folder is read; Android also picks values-xx folders by
            // configuration.
            foreach (var file in Directory.GetFiles(Path.Combine(Folder, "values"), "*.xml"))
                foreach (var e in XDocument.Load(file).Root.Elements())
                    values[(e.Name.LocalName, (string)e.Attribute("name"))] = e.Value;
            var manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Properties", "AndroidManifest.xml")).Root;
            PackageName = (string)manifest.Attribute("package");
            Authorities = manifest.Descendants("provider").Select(p => (string)p.Attribute(AndroidNs + "authorities")).ToList();
        }

        public static string Name(int value) => byValue.TryGetValue(value, out var r) ? r.Name : null;

        /// <summary>0 when there is no such resource, as Resources.GetIdentifier answers.</summary>
        public static int Identifier(string name, string kind) => byName.GetValueOrDefault((kind, name));

        /// <summary>
        /// A missing or wrong-kind ID throws KeyNotFoundException here, where Android throws
        /// Resources.NotFoundException.
        /// </summary>
        static string NameOf(int value, string kind) =>
            byValue.TryGetValue(value, out var r) && r.Kind == kind ? r.Name
                : throw new KeyNotFoundException($"Resource ID #0x{value:x} is no {kind}");

        public static string Value(int value, string kind) => values[(kind, NameOf(value, kind))];

        /// <summary>A "@kind/name" reference or a literal.</summary>
        public static string Text(string s) =>
            s.StartsWith("@string/") ? values[("string", s[8..])] : s;

        public static float Dimension(int value, float density)
        {
            var text = Value(value, "dimen");
            var unit = text.TrimStart("0123456789.-".ToCharArray());
            var number = float.Parse(text[..^unit.Length], CultureInfo.InvariantCulture);
            // Every unit but px is multiplied by density here; Android applies font scale to sp
            // and screen dpi to pt, in and mm.
            return unit == "px" ? number : number * density;
        }

        public static int Color(int value)
        {
            var hex = Value(value, "color").TrimStart('#');
            // Android also accepts #RGB and #ARGB; here only six digits gain an opaque alpha, so
            // shorter forms read as raw hex.
            return (int)uint.Parse(hex.Length == 6 ? "FF" + hex : hex, NumberStyles.HexNumber);
        }

        public static string LayoutFile(int value) => Path.Combine(Folder, "layout", NameOf(value, "layout") + ".xml");

        /// <summary>The view class a layout element names, by its last name segment, in the host or the app.</summary>
        public static Type ViewType(string elementName)
        {
            var name = elementName.Split('.').Last();
            if (!viewTypes.TryGetValue(name, out var type))
            {
                type = typeof(View).Assembly.GetTypes().Concat(app.GetTypes())
                    .FirstOrDefault(t => t.Name == name && typeof(View).IsAssignableFrom(t) && !t.IsAbstract)
                    ?? throw new InvalidOperationException("Binary XML: error inflating class " + elementName);
                viewTypes[name] = type;
            }
            return type;
        }
    }
}
