// Stand-in for the Unity engine (UnityEngine): Resources (assets the start program registers, text files under Root), TextAsset, ScriptableObject.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        /// Folder of the text assets: <Root>/<path>.json (or .txt, .bytes) loads as a TextAsset.
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly string[] textExtensions = { ".json", ".txt", ".bytes" };
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Object> texts = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static Dictionary<string, string> files;
        static string filesRoot;

        public static void Register(string path, Object asset) => registered[Key(path)] = asset;

        public static Object Load(string path) => Find(path);
        public static T Load<T>(string path) where T : Object => As<T>(Find(path));
        public static ResourceRequest LoadAsync(string path) => new ResourceRequest(Find(path));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest(As<T>(Find(path)));

        static string Key(string path) => path.Replace('\\', '/').Trim('/');

        /// A component type asked of a prefab gives that component of its root.
        static T As<T>(Object asset) where T : Object
            => asset as T ?? (asset is GameObject go && typeof(Component).IsAssignableFrom(typeof(T)) ? go.GetComponent<T>() : null);

        /// The registered asset, else the text file, matched without case; null if the path holds nothing.
        static Object Find(string path)
        {
            string key = Key(path);
            if (registered.TryGetValue(key, out Object asset)) return asset;
            if (filesRoot != Root)
            {
                filesRoot = Root;
                files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                texts.Clear();
                if (Directory.Exists(Root))
                    foreach (string file in Directory.EnumerateFiles(Root, "*", SearchOption.AllDirectories))
                        if (Array.IndexOf(textExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0)
                            files[Key(Path.ChangeExtension(Path.GetRelativePath(Root, file), null))] = file;
            }
            if (texts.TryGetValue(key, out asset)) return asset;
            if (!files.TryGetValue(key, out string found)) return null;
            return texts[key] = new TextAsset(File.ReadAllText(found)) { name = Path.GetFileNameWithoutExtension(found) };
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public override string ToString() => text;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => Activator.CreateInstance<T>();
    }
}
