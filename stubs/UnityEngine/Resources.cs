// Stand-in for UnityEngine.Resources: loads from the Resources folder beside the program.
// Text files become TextAssets; a ".prefab" text file becomes a GameObject (see ReadPrefab); art, audio and fonts with no file are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> Loaded = new Dictionary<string, Object>();

        static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static Object Load(string path)
        {
            return Load<Object>(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            Object asset;
            string key = typeof(T).Name + ":" + path;
            if (Loaded.TryGetValue(key, out asset))
                return asset as T;
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file != null && file.EndsWith(".prefab"))
                asset = typeof(T).IsAssignableFrom(typeof(GameObject)) ? ReadPrefab(Path.GetFileName(path), File.ReadAllLines(file)) : null;
            else if (file != null)
                asset = typeof(T).IsAssignableFrom(typeof(TextAsset)) ? new TextAsset { textField = File.ReadAllText(file) } : null;
            else if (typeof(T) != typeof(Object) && !typeof(Component).IsAssignableFrom(typeof(T)) && typeof(T) != typeof(GameObject) && typeof(T) != typeof(TextAsset))
                asset = (Object)Activator.CreateInstance(typeof(T), true);
            if (asset != null)
                asset.name = asset is GameObject ? asset.name : path;
            Loaded[key] = asset;
            return asset as T;
        }

        // A prefab file lists objects and component fields, one a line ('#' starts a comment):
        //   . : CompA, CompB                 the root with its components, by type name, in order
        //   child/grand : CompC              an object by path below the root; its parent is listed before it
        //   CompB.field = value              a public field of a component of the root
        //   child/grand:CompC.field = value  a public field of a component of another object
        //   child : RectTransform, inactive  "RectTransform" gives the object a RectTransform; "inactive" makes it start inactive
        // A value is a path for a GameObject or a Component field (comma-separated for an array), an enum name, a number, true/false or text.
        // A UnityEvent (a Button's onClick) takes a call: "path:Comp.Method(arg)".
        static GameObject ReadPrefab(string name, string[] lines)
        {
            GameObject root = null;
            foreach (string raw in lines)
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                int eq = line.IndexOf('=');
                if (eq > 0)
                {
                    SetField(root, line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim());
                    continue;
                }
                int colon = line.IndexOf(':');
                string path = line.Substring(0, colon).Trim();
                string[] types = line.Substring(colon + 1).Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
                var go = new GameObject(path == "." ? name : path.Substring(path.LastIndexOf('/') + 1), types.Contains("RectTransform"));
                go.isAsset = true;
                go.activeSelfField = !types.Contains("inactive");
                if (root == null)
                    root = go;
                else
                    go.transform.AttachTo(At(root, path.Contains("/") ? path.Substring(0, path.LastIndexOf('/')) : ".").transform);
                foreach (string type in types)
                {
                    if (type != "RectTransform" && type != "inactive")
                        go.Attach((Component)Activator.CreateInstance(FindType(type), true), false);
                }
            }
            return root;
        }

        static GameObject At(GameObject root, string path)
        {
            return path == "." ? root : root.transform.Find(path).gameObject;
        }

        static void SetField(GameObject root, string target, string value)
        {
            int colon = target.IndexOf(':');
            GameObject go = At(root, colon < 0 ? "." : target.Substring(0, colon));
            string member = colon < 0 ? target : target.Substring(colon + 1);
            int dot = member.LastIndexOf('.');
            Type type = FindType(member.Substring(0, dot));
            Component component = go.components.First(c => type.IsInstanceOfType(c));
            string fieldName = member.Substring(dot + 1);
            FieldInfo field = type.GetField(fieldName);
            if (field != null)
            {
                field.SetValue(component, Parse(root, field.FieldType, value));
                return;
            }
            var unityEvent = (Events.UnityEvent)type.GetProperty(fieldName).GetValue(component);
            int call = value.LastIndexOf('.', value.IndexOf('('));
            unityEvent.AddPersistent((Object)Parse(root, FindTypeAt(root, value.Substring(0, call)), value.Substring(0, call).Split(':')[0]), value.Substring(call + 1));
        }

        static object Parse(GameObject root, Type type, string value)
        {
            if (type.IsArray)
            {
                string[] parts = value.Split(',');
                Array array = Array.CreateInstance(type.GetElementType(), parts.Length);
                for (int i = 0; i < parts.Length; i++)
                    array.SetValue(Parse(root, type.GetElementType(), parts[i].Trim()), i);
                return array;
            }
            if (type == typeof(GameObject))
                return At(root, value);
            if (typeof(Component).IsAssignableFrom(type))
                return At(root, value).components.First(c => type.IsInstanceOfType(c));
            if (type.IsEnum)
                return Enum.Parse(type, value);
            return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        static Type FindTypeAt(GameObject root, string target)
        {
            return FindType(target.Substring(target.IndexOf(':') + 1));
        }

        static Type FindType(string name)
        {
            var context = AssemblyLoadContext.GetLoadContext(typeof(Resources).Assembly) ?? AssemblyLoadContext.Default;
            foreach (var assembly in context.Assemblies)
            {
                foreach (var type in assembly.GetTypes())
                {
                    if (type.Name == name && typeof(Component).IsAssignableFrom(type))
                        return type;
                }
            }
            throw new TypeLoadException("No component type " + name);
        }
    }
}
