// Stand-in for the game, RimWorld 1.6 (namespaces Verse, UnityEngine): things, defs, text and the
// loading of mod folders, plainly. In the game these come from the game itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;

namespace UnityEngine
{
    public enum TextAnchor
    {
        MiddleLeft,
        MiddleCenter,
        MiddleRight
    }
}

namespace Verse
{
    [AttributeUsage(AttributeTargets.Class)]
    public class StaticConstructorOnStartup : Attribute
    {
    }

    public static class Log
    {
        public static void Message(string text)
        {
            Console.WriteLine(text);
        }
    }

    public static class ModsConfig
    {
        internal static readonly HashSet<string> active = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public static bool IsActive(string packageId) => active.Contains(packageId);
    }

    public enum ToStringNumberSense
    {
        Absolute
    }

    public static class GenText
    {
        public static string ToStringMoney(this float value) => "$" + value.ToString("F2", CultureInfo.InvariantCulture);
    }

    public static class Translator
    {
        internal static readonly Dictionary<string, string> keyed = new Dictionary<string, string>();

        // A key that no loaded mod gives text for comes back as itself.
        public static string Translate(this string key) => keyed.TryGetValue(key, out var text) ? text : key;

        /// <summary>
        /// Uses plain string.Format on {0} and {1}; the game's version takes named arguments and
        /// returns a TaggedString.
        /// </summary>
        public static string Translate(this string key, object arg1, object arg2) => string.Format(key.Translate(), arg1, arg2);
    }

    public class Def
    {
        public string defName;
        public string label;
        public string description;

        /// <summary>
        /// Throws on a null or empty label, where the game's LabelCap does not.
        /// </summary>
        public string LabelCap => char.ToUpper(label[0]) + label.Substring(1);
    }

    public class ThingDef : Def
    {
        public float BaseMarketValue;
        public RaceProperties race;
        public List<CompProperties> comps = new List<CompProperties>();
    }

    public class RaceProperties
    {
        public float wildness;
    }

    public static class DefDatabase<T> where T : Def
    {
        public static IEnumerable<T> AllDefs => LoadedModManager.defs.OfType<T>();

        public static T GetNamed(string defName, bool errorOnFail = true)
        {
            var def = AllDefs.FirstOrDefault(d => d.defName == defName);
            if (def == null && errorOnFail) Log.Message("No " + typeof(T).Name + " named " + defName);
            return def;
        }
    }

    public class CompProperties
    {
        public Type compClass = typeof(ThingComp);
    }

    public class ThingComp
    {
        public CompProperties props;

        public virtual void CompTick()
        {
        }
    }

    public class Thing
    {
        public ThingDef def;
    }

    public class ThingWithComps : Thing
    {
        private readonly List<ThingComp> comps = new List<ThingComp>();

        // A comp for each of the def's comp props, of the class that they name.
        public ThingWithComps(ThingDef def)
        {
            this.def = def;
            foreach (var props in def.comps)
            {
                var comp = (ThingComp)Activator.CreateInstance(props.compClass);
                comp.props = props;
                comps.Add(comp);
            }
        }

        public T TryGetComp<T>() where T : ThingComp => comps.OfType<T>().FirstOrDefault();

        // One game tick; a game day is 60000 of them.
        public void Tick()
        {
            foreach (var comp in comps)
            {
                comp.CompTick();
            }
        }
    }

    public class Pawn : ThingWithComps
    {
        public Pawn(ThingDef def) : base(def)
        {
        }
    }

    // Loads mod folders in load order: About/About.xml, Assemblies/, the Defs/ of all mods combined,
    // each mod's Patches/ applied to them, and the English keyed text.
    public static class LoadedModManager
    {
        internal static readonly List<Def> defs = new List<Def>();
        internal static readonly List<Assembly> assemblies = new List<Assembly>();

        public static void LoadAll(IEnumerable<string> folders)
        {
            var combined = new XmlDocument();
            var root = combined.AppendChild(combined.CreateElement("Defs"));
            var patches = new List<XmlDocument>();
            foreach (var folder in folders)
            {
                ModsConfig.active.Add(Load(Path.Combine(folder, "About/About.xml")).SelectSingleNode("ModMetaData/packageId").InnerText);
                assemblies.AddRange(Files(folder, "Assemblies", "*.dll").Select(Assembly.LoadFrom));
                foreach (var file in Files(folder, "Defs", "*.xml"))
                {
                    foreach (XmlNode node in Load(file).SelectNodes("Defs/*"))
                    {
                        root.AppendChild(combined.ImportNode(node, true));
                    }
                }
                patches.AddRange(Files(folder, "Patches", "*.xml").Select(Load));
                foreach (var file in Files(folder, "Languages/English/Keyed", "*.xml"))
                {
                    foreach (XmlNode node in Load(file).SelectNodes("LanguageData/*"))
                    {
                        Translator.keyed[node.Name] = node.InnerText;
                    }
                }
            }
            foreach (var patch in patches)
            {
                // Only PatchOperationAdd is applied; the game's other patch operations are passed
                // over here without notice.
                foreach (XmlElement operation in patch.SelectNodes("Patch/Operation[@Class='PatchOperationAdd']"))
                {
                    foreach (XmlNode target in combined.SelectNodes(operation["xpath"].InnerText))
                    {
                        foreach (XmlNode node in operation["value"].ChildNodes)
                        {
                            target.AppendChild(combined.ImportNode(node, true));
                        }
                    }
                }
            }
            // Every def exists before any field is read, so that defs can name each other.
            var nodes = combined.SelectNodes("Defs/*").Cast<XmlElement>().ToList();
            // Abstract and ParentName attributes are ignored, so every element becomes a def of
            // its own element type, unlike the game, which skips abstract defs and merges parents.
            var added = nodes.Select(node => (Def)Activator.CreateInstance(TypeNamed(node.Name))).ToList();
            defs.AddRange(added);
            for (var i = 0; i < nodes.Count; i++) added[i].defName = nodes[i]["defName"].InnerText;
            for (var i = 0; i < nodes.Count; i++)
            {
                Fill(added[i], nodes[i]);
            }
        }

        private static XmlDocument Load(string file)
        {
            var document = new XmlDocument();
            document.Load(file);
            return document;
        }

        private static IEnumerable<string> Files(string folder, string name, string pattern)
        {
            var path = Path.Combine(folder, name);
            return Directory.Exists(path) ? Directory.GetFiles(path, pattern, SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal) : Enumerable.Empty<string>();
        }

        internal static Type TypeNamed(string name)
        {
            // First throws when no assembly has the type; the game's type lookup returns null
            // instead.
            return AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(name) ?? a.GetType("Verse." + name) ?? a.GetType("RimWorld." + name))
                .First(t => t != null);
        }

        // Each child element sets the field of its name.
        private static void Fill(object obj, XmlElement node)
        {
            foreach (XmlElement child in node.SelectNodes("*"))
            {
                // A child with no matching field throws here; the game logs an XML error and goes
                // on.
                var field = obj.GetType().GetField(child.Name);
                field.SetValue(obj, Read(child, field.FieldType));
            }
        }

        private static object Read(XmlElement node, Type type)
        {
            if (node.HasAttribute("Class"))
            {
                type = TypeNamed(node.GetAttribute("Class"));
            }
            var text = node.InnerText;
            if (type == typeof(string))
            {
                return text;
            }
            if (type == typeof(Type))
            {
                return TypeNamed(text);
            }
            if (type.IsPrimitive)
            {
                return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            }
            if (typeof(Def).IsAssignableFrom(type))
            {
                // A name with no loaded def gives null silently, where the game's cross-reference
                // resolution logs an error.
                return defs.FirstOrDefault(d => d.defName == text && type.IsInstanceOfType(d));
            }
            var obj = Activator.CreateInstance(type);
            if (obj is IList list)
            {
                foreach (XmlElement item in node.SelectNodes("li"))
                {
                    list.Add(Read(item, type.GetGenericArguments()[0]));
                }
            }
            else
            {
                Fill(obj, node);
            }
            return obj;
        }
    }

    public static class StaticConstructorOnStartupUtility
    {
        // As the game does once the defs are loaded.
        public static void CallAll()
        {
            foreach (var type in LoadedModManager.assemblies.SelectMany(a => a.GetTypes()).Where(t => t.IsDefined(typeof(StaticConstructorOnStartup))))
            {
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            }
        }
    }
}
