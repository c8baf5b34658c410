// Stand-in for UnityEngine's Resources (Unity engine, not available here): loads files from Resources/ next to the build.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        // Engine types for which a missing file gives a blank placeholder (missing art).
        private static readonly HashSet<string> placeholderTypes = new HashSet<string>
        {
            "Sprite", "Texture", "Texture2D", "RenderTexture", "AudioClip", "Material", "Font", "TMP_FontAsset", "Mesh"
        };

        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

        static Resources()
        {
            Host.OnReset += () =>
            {
                assets.Clear();
                placeholders.Clear();
            };
        }

        private static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        // The asset at path (cached: the same path gives the same object). A prefab asked for as a component type
        // gives that component of its root.
        public static Object Load(string path, Type type)
        {
            path = path.Replace('\\', '/').Trim('/');
            Object asset = LoadFile(path);
            if (!(asset is null))
            {
                if (type.IsInstanceOfType(asset))
                {
                    return asset;
                }
                if (asset is GameObject prefab && typeof(Component).IsAssignableFrom(type))
                {
                    Component component = prefab.GetComponent(type);
                    if (!(component is null))
                    {
                        return component;
                    }
                }
            }
            // A missing or mismatched resource of an art type such as Sprite, AudioClip or Mesh
            // gives a blank placeholder object here, where Unity's Resources.Load returns null.
            if (IsPlaceholderType(type))
            {
                return Placeholder(path, type);
            }
            // Any other miss logs a warning here before returning null, where Unity's
            // Resources.Load returns null without logging.
            Debug.LogWarning(asset is null
                ? "Resources.Load: no resource \"" + path + "\""
                : "Resources.Load: \"" + path + "\" is a " + asset.GetType().Name + ", not a " + type.Name);
            return null;
        }

        private static Object LoadFile(string path)
        {
            Object asset;
            if (assets.TryGetValue(path, out asset))
            {
                return asset;
            }
            string file = FindFile(path);
            if (file == null)
            {
                return null;
            }
            string name = Path.GetFileNameWithoutExtension(file);
            Action<Object> cache = loaded => assets[path] = loaded;
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".prefab":
                    return AssetLoader.LoadPrefab(path, name, File.ReadAllText(file), cache);
                case ".asset":
                    return AssetLoader.LoadAsset(path, name, File.ReadAllText(file), cache);
                default:
                    // Any file that is not .prefab or .asset, images and audio included, loads as
                    // a TextAsset holding its raw bytes, whereas Unity imports such files as
                    // textures, audio clips and other asset types.
                    asset = new TextAsset(File.ReadAllBytes(file));
                    asset.name = name;
                    cache(asset);
                    return asset;
            }
        }

        // Resources/<path>.<any extension>; .prefab before .asset before the rest; exact case before other case.
        private static string FindFile(string path)
        {
            string directory = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (!Directory.Exists(directory))
            {
                return null;
            }
            string best = null;
            int bestRank = int.MaxValue;
            foreach (string file in Directory.GetFiles(directory))
            {
                string extension = Path.GetExtension(file).ToLowerInvariant();
                string fileName = Path.GetFileNameWithoutExtension(file);
                if (extension == ".meta" || !string.Equals(fileName, name, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                int rank = (extension == ".prefab" ? 0 : extension == ".asset" ? 1 : 2) * 2 + (fileName == name ? 0 : 1);
                if (rank < bestRank || (rank == bestRank && string.CompareOrdinal(file, best) < 0))
                {
                    best = file;
                    bestRank = rank;
                }
            }
            return best;
        }

        private static bool IsPlaceholderType(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                if (t.Assembly == typeof(Object).Assembly && placeholderTypes.Contains(t.Name))
                {
                    return true;
                }
            }
            return false;
        }

        // A blank object of the asked type named after the path (one per path and type).
        private static Object Placeholder(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            Object placeholder;
            if (!placeholders.TryGetValue(key, out placeholder))
            {
                placeholder = (Object)Activator.CreateInstance(type, true);
                placeholder.name = path;
                placeholders[key] = placeholder;
            }
            return placeholder;
        }
    }
}
