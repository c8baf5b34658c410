// Stand-in for Unity's asset import: builds prefab GameObjects and ScriptableObjects from the JSON files in Resources/.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Reads prefabs and ScriptableObject assets from JSON, whereas Unity reads its own serialized
    /// asset format.
    /// </summary>
    internal static class AssetLoader
    {
        private static readonly JsonDocumentOptions options = new JsonDocumentOptions
        {
            AllowTrailingCommas = true,
            CommentHandling = JsonCommentHandling.Skip
        };

        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        // A prefab: the hierarchy is built first (objects, "active", components, children), handed to cache
        // (so references back to it resolve), then the component values are set.
        internal static GameObject LoadPrefab(string path, string fileName, string json, Action<Object> cache)
        {
            string context = "Resources/" + path + ".prefab";
            using (JsonDocument doc = JsonDocument.Parse(json, options))
            {
                var pending = new List<KeyValuePair<Component, JsonElement>>();
                GameObject root = Build(doc.RootElement, null, fileName, pending, context);
                cache(root);
                // References resolve as slash paths of child names, the first child with a given
                // name winning; Unity links serialized objects by file ID instead.
                Func<string, Type, Object> refs = (refPath, type) => Resolve(root, refPath, type, context);
                foreach (KeyValuePair<Component, JsonElement> entry in pending)
                {
                    Serialization.Populate(entry.Key, entry.Value, refs, context, true);
                    Serialization.FillNulls(entry.Key);
                }
                return root;
            }
        }

        // A ScriptableObject: { "type": "ClassName", ...fields }. Awake and OnEnable run after the fields are set.
        internal static ScriptableObject LoadAsset(string path, string fileName, string json, Action<Object> cache)
        {
            string context = "Resources/" + path + ".asset";
            using (JsonDocument doc = JsonDocument.Parse(json, options))
            {
                JsonElement typeName;
                if (!doc.RootElement.TryGetProperty("type", out typeName))
                {
                    Debug.LogWarning(context + ": no \"type\"");
                    return null;
                }
                Type type = FindType(typeName.GetString(), typeof(ScriptableObject));
                if (type == null)
                {
                    Debug.LogWarning(context + ": no ScriptableObject class '" + typeName.GetString() + "'");
                    return null;
                }
                ScriptableObject asset = ScriptableObject.CreateSilently(type);
                asset.name = fileName;
                cache(asset);
                Serialization.Populate(asset, doc.RootElement, null, context, true);
                Serialization.FillNulls(asset);
                asset.SendAwakeAndOnEnable();
                return asset;
            }
        }

        private static GameObject Build(JsonElement e, Transform parent, string defaultName, List<KeyValuePair<Component, JsonElement>> pending, string context)
        {
            JsonElement value;
            string name = e.TryGetProperty("name", out value) ? value.GetString() : defaultName;
            GameObject go = GameObject.CreateAsset(name);
            if (e.TryGetProperty("components", out value))
            {
                var used = new HashSet<Component>();
                foreach (JsonElement c in value.EnumerateArray())
                {
                    JsonElement typeName;
                    Type type = c.TryGetProperty("type", out typeName) ? FindType(typeName.GetString(), typeof(Component)) : null;
                    if (type == null)
                    {
                        // An unknown component is dropped with a warning, whereas Unity keeps a
                        // missing-script entry on the object.
                        Debug.LogWarning(context + ": " + name + ": unknown component " + (typeName.ValueKind == JsonValueKind.String ? typeName.GetString() : c.GetRawText()));
                        continue;
                    }
                    pending.Add(new KeyValuePair<Component, JsonElement>(AddComponent(go, type, used), c));
                }
            }
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            if (e.TryGetProperty("children", out value))
            {
                foreach (JsonElement child in value.EnumerateArray())
                {
                    Build(child, go.transform, "GameObject", pending, context);
                }
            }
            if (e.TryGetProperty("active", out value) && !value.GetBoolean())
            {
                go.SetActive(false);
            }
            return go;
        }

        // Adds a component, or takes one of that exact type that AddComponent already added for [RequireComponent]
        // and that nothing has claimed yet; Transform/RectTransform give the object's transform.
        internal static Component AddComponent(GameObject go, Type type, HashSet<Component> used)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform))
            {
                Component t = go.AddComponent(type);
                used.Add(t);
                return t;
            }
            foreach (Component existing in go.GetComponents<Component>())
            {
                if (existing.GetType() == type && !(existing is Transform) && used.Add(existing))
                {
                    return existing;
                }
            }
            Component added = go.AddComponent(type);
            used.Add(added);
            return added;
        }

        // {"ref": "A/B"}: child B of child A of the root ("" = the root); a component type gives the first
        // component of that type on it.
        private static Object Resolve(GameObject root, string path, Type type, string context)
        {
            Transform t = root.transform;
            if (!string.IsNullOrEmpty(path))
            {
                foreach (string part in path.Split('/'))
                {
                    Transform next = null;
                    for (int i = 0; i < t.childCount && next == null; i++)
                    {
                        if (t.GetChild(i).gameObject.name == part)
                        {
                            next = t.GetChild(i);
                        }
                    }
                    if (next == null)
                    {
                        Debug.LogWarning(context + ": no object at \"" + path + "\"");
                        return null;
                    }
                    t = next;
                }
            }
            if (type.IsAssignableFrom(typeof(GameObject)))
            {
                return t.gameObject;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                Component c = t.gameObject.GetComponent(type);
                if (c is null)
                {
                    Debug.LogWarning(context + ": no " + type.Name + " on \"" + path + "\"");
                }
                return c;
            }
            Debug.LogWarning(context + ": a {\"ref\"} can't give a " + type.Name);
            return null;
        }

        // A class by full name, or by short name in any loaded assembly (the game's global namespace first).
        internal static Type FindType(string name, Type baseType)
        {
            // Scripts are matched by class name here, while Unity binds a serialized script
            // through its asset GUID.
            string key = baseType.Name + ":" + name;
            lock (types)
            {
                Type found;
                if (!types.TryGetValue(key, out found))
                {
                    found = Search(name, baseType);
                    types[key] = found;
                }
                return found;
            }
        }

        private static Type Search(string name, Type baseType)
        {
            Type best = null;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.IsDynamic)
                {
                    continue;
                }
                Type[] all;
                try
                {
                    all = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    all = e.Types;
                }
                foreach (Type t in all)
                {
                    if (t == null || t.IsAbstract || !baseType.IsAssignableFrom(t))
                    {
                        continue;
                    }
                    if (t.FullName == name || t.FullName.Replace('+', '.') == name)
                    {
                        return t;
                    }
                    if (t.Name == name && (best == null || (best.Namespace != null && t.Namespace == null)))
                    {
                        best = t;
                    }
                }
            }
            return best;
        }
    }
}
