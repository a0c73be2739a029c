// Stand-in for FairyGUI's packages: a package is a plain XML file under the app's Resources
// (<package id name> holding <component id name extension width height> items). Each item lists
// its children (button, component, list, graph, text, progressbar, slider; src="itemId" builds
// another item of the package, item="itemId" gives a list its default item; visible, text, value
// and max set their fields) and its <transition name>.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

namespace FairyGUI.Utils
{
    public class XML
    {
        public readonly XElement element;
        public XML(XElement element) { this.element = element; }
    }
}

namespace FairyGUI
{
    using FairyGUI.Utils;

    public static class UIObjectFactory
    {
        internal static readonly Dictionary<string, Type> extensions = new Dictionary<string, Type>();
        public static void SetPackageItemExtension(string url, Type type) => extensions[url] = type;
    }

    public class UIPackage
    {
        static readonly List<UIPackage> packages = new List<UIPackage>();
        public string id, name;
        readonly Dictionary<string, XElement> items = new Dictionary<string, XElement>();

        /// <summary>Loads the package text asset at assetPath under Resources.</summary>
        public static UIPackage AddPackage(string assetPath)
        {
            var asset = Resources.Load<TextAsset>(assetPath) ?? throw new ArgumentException("package not found: " + assetPath);
            var root = XElement.Parse(asset.text);
            var pkg = new UIPackage { id = (string)root.Attribute("id"), name = (string)root.Attribute("name") };
            foreach (var item in root.Elements("component")) pkg.items[(string)item.Attribute("id")] = item;
            packages.RemoveAll(p => p.id == pkg.id);
            packages.Add(pkg);
            return pkg;
        }

        /// <summary>
        /// Only the package list is cleared in this stub, and objects already created keep working;
        /// FairyGUI also unloads each package's resources.
        /// </summary>
        public static void RemoveAllPackages() => packages.Clear();

        public static GObject CreateObject(string pkgName, string resName)
        {
            var pkg = packages.FirstOrDefault(p => p.name == pkgName);
            var item = pkg?.items.Values.FirstOrDefault(i => (string)i.Attribute("name") == resName);
            return item == null ? null : pkg.Create(item);
        }

        /// <summary>url is "ui://" + package id + item id.</summary>
        public static GObject CreateObjectFromURL(string url)
        {
            foreach (var pkg in packages)
                if (url != null && url.StartsWith("ui://" + pkg.id) && pkg.items.TryGetValue(url.Substring(5 + pkg.id.Length), out var item))
                    return pkg.Create(item);
            return null;
        }

        GObject Create(XElement item)
        {
            string url = "ui://" + id + (string)item.Attribute("id");
            UIObjectFactory.extensions.TryGetValue(url, out var type);
            // Only the Button extension picks a class in this stub, so any other extension, such
            // as a progress bar or slider item, becomes a plain GComponent; FairyGUI instead
            // builds the matching class, such as GProgressBar or GSlider.
            var obj = (GComponent)Activator.CreateInstance(type ?? ((string)item.Attribute("extension") == "Button" ? typeof(GButton) : typeof(GComponent)));
            Fill(obj, item);
            obj.ConstructFromXML(new XML(item));
            return obj;
        }

        void Fill(GObject obj, XElement e)
        {
            obj.SetSize((float?)e.Attribute("width") ?? obj.width, (float?)e.Attribute("height") ?? obj.height);
            obj.visible = (bool?)e.Attribute("visible") ?? true;
            if (obj is GTextField text) text.text = (string)e.Attribute("text") ?? "";
            if (obj is GProgressBar bar) { bar.max = (double?)e.Attribute("max") ?? 100; bar.value = (double?)e.Attribute("value") ?? 0; }
            if (obj is GSlider slider) { slider.max = (double?)e.Attribute("max") ?? 100; slider.value = (double?)e.Attribute("value") ?? 0; }
            if (obj is GList list && e.Attribute("item") != null) list.defaultItem = "ui://" + id + (string)e.Attribute("item");
            if (!(obj is GComponent com)) return;
            foreach (var c in e.Elements())
            {
                if (c.Name == "transition") { com.transitions.Add(new Transition { name = (string)c.Attribute("name") }); continue; }
                GObject child;
                if (c.Attribute("src") != null) child = Create(items[(string)c.Attribute("src")]);
                else
                {
                    switch (c.Name.LocalName)
                    {
                        case "button": child = new GButton(); break;
                        case "component": child = new GComponent(); break;
                        case "list": child = new GList(); break;
                        case "graph": child = new GGraph(); break;
                        case "text": child = new GTextField(); break;
                        case "progressbar": child = new GProgressBar(); break;
                        case "slider": child = new GSlider(); break;
                        default: throw new FormatException("unknown element " + c.Name);
                    }
                }
                Fill(child, c);
                child.name = (string)c.Attribute("name") ?? "";
                com.AddChild(child);
            }
        }
    }
}
