// Stand-in only (no Unity counterpart): the text form of prefabs and scene contents.
// Format: a JSON description of a GameObject hierarchy:
//   {"name":"Root", "active":true, "layer":0, "tag":"Untagged",
//    "components":[{"type":"RectTransform", "fields":{"sizeDelta":{"x":100,"y":20}, "anchoredPosition":{"x":0,"y":5}}},
//                  {"type":"Zero.TelnoLio.UI.HeadTexture", "fields":{"icon":"@path:Icon", "speed":2.5}}],
//    "children":[{"name":"Icon", "components":[{"type":"Image", "fields":{"sprite":"@asset:head_01"}}]}]}
// Every key but "name" may be left out (active true, layer 0, tag "Untagged"). "type" is a full or short type name
// (searched in all loaded assemblies, full name first). "Transform"/"RectTransform" set the object's transform
// (a RectTransform replaces it); their fields are localPosition, localEulerAngles, localScale, anchorMin,
// anchorMax, anchoredPosition, sizeDelta, pivot... "fields" names fields (any visibility) or, failing that, public
// settable properties, set in the order given. Values: numbers, strings, bools; enums by name or number; structs
// and [Serializable] classes as objects of their fields ({"x":1,"y":2,"z":3}); arrays and List<> as arrays;
// Object references as strings: "@asset:<name>" (given to the caller's resolveAsset(name, wantedType)) or
// "@path:<slash path>" (a GameObject of this description, or its component of the field's type; "@path:" alone is
// the root). A JSON array of such objects describes several roots; then a path starts with a root's name.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class PrefabFormat
    {
        static readonly ConcurrentDictionary<string, Type> s_Types = new ConcurrentDictionary<string, Type>();

        // A prefab: the root of an asset hierarchy, outside every scene (no messages until instantiated).
        public static GameObject Load(string json, Func<string, Type, Object> resolveAsset)
        {
            GameObject[] roots = Build(json, resolveAsset);
            return roots.Length > 0 ? roots[0] : null;
        }

        // Scene contents: the described roots join the scene (GameObject.s_NewObjectScene); Awake/OnEnable run.
        public static GameObject[] LoadIntoScene(string json, Func<string, Type, Object> resolveAsset)
        {
            GameObject[] roots = Build(json, resolveAsset);
            foreach (GameObject root in roots)
                EngineLoop.MoveToScene(root);
            return roots;
        }

        // Full name first, then the short name of an engine type, then of any other Object type.
        internal static Type FindType(string name)
        {
            Type found;
            if (s_Types.TryGetValue(name, out found))
                return found;
            List<Assembly> assemblies = new List<Assembly> { typeof(Object).Assembly };
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                if (a != typeof(Object).Assembly && !a.IsDynamic)
                    assemblies.Add(a);
            foreach (Assembly a in assemblies)
                if ((found = a.GetType(name, false)) != null)
                    return s_Types[name] = found;
            foreach (Assembly a in assemblies)
            {
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                    if (t != null && t.Name == name && typeof(Object).IsAssignableFrom(t))
                        return s_Types[name] = t;
            }
            return null;
        }

        sealed class Context
        {
            public GameObject[] Roots;
            public Func<string, Type, Object> ResolveAsset;
            public readonly List<(object, JsonElement)> Fields = new List<(object, JsonElement)>();
            public readonly List<GameObject> Objects = new List<GameObject>();
        }

        static GameObject[] Build(string json, Func<string, Type, Object> resolveAsset)
        {
            Context ctx = new Context { ResolveAsset = resolveAsset };
            JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            GameObject.s_CreatingAssets++;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json, options))
                {
                    JsonElement top = doc.RootElement;
                    List<GameObject> roots = new List<GameObject>();
                    if (top.ValueKind == JsonValueKind.Array)
                        foreach (JsonElement e in top.EnumerateArray())
                            roots.Add(Node(e, null, ctx));
                    else
                        roots.Add(Node(top, null, ctx));
                    ctx.Roots = roots.ToArray();
                    Func<string, Type, Object> resolve = (s, t) => Resolve(s, t, ctx, top.ValueKind == JsonValueKind.Array);
                    foreach ((object target, JsonElement fields) in ctx.Fields)
                        SerializedData.Overwrite(fields, target, resolve, true);
                    foreach (GameObject go in ctx.Objects)
                        foreach (Component c in go.m_Components.ToArray())
                            foreach (RequireComponent req in c.GetType().GetCustomAttributes(typeof(RequireComponent), true))
                                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                                    if (t != null && go.GetComponent(t) == null)
                                        go.AddComponent(t);
                    return ctx.Roots;
                }
            }
            finally
            {
                GameObject.s_CreatingAssets--;
            }
        }

        static GameObject Node(JsonElement e, Transform parent, Context ctx)
        {
            JsonElement v;
            GameObject go = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : "GameObject");
            ctx.Objects.Add(go);
            if (parent != null)
            {
                go.m_Transform.m_Parent = parent;
                parent.m_Children.Add(go.m_Transform);
            }
            if (e.TryGetProperty("active", out v))
                go.m_ActiveSelf = v.GetBoolean();
            if (e.TryGetProperty("layer", out v))
                go.layer = v.GetInt32();
            if (e.TryGetProperty("tag", out v))
                go.tag = v.GetString();
            if (e.TryGetProperty("components", out v))
                foreach (JsonElement c in v.EnumerateArray())
                {
                    string typeName = c.GetProperty("type").GetString();
                    Type type = FindType(typeName);
                    if (type == null || !typeof(Component).IsAssignableFrom(type))
                    {
                        Debug.LogError("PrefabFormat: no component type '" + typeName + "' (on '" + go.name + "').");
                        continue;
                    }
                    Component comp = typeof(Transform).IsAssignableFrom(type) ? go.AddComponent(type) : go.AddComponentRaw(type);
                    JsonElement fields;
                    if (c.TryGetProperty("fields", out fields))
                        ctx.Fields.Add((comp, fields));
                }
            if (e.TryGetProperty("children", out v))
                foreach (JsonElement child in v.EnumerateArray())
                    Node(child, go.m_Transform, ctx);
            return go;
        }

        static Object Resolve(string text, Type wanted, Context ctx, bool manyRoots)
        {
            if (text.StartsWith("@asset:", StringComparison.Ordinal))
                return ctx.ResolveAsset?.Invoke(text.Substring(7), wanted);
            if (!text.StartsWith("@path:", StringComparison.Ordinal))
            {
                Debug.LogError("PrefabFormat: a reference must start with @asset: or @path: ('" + text + "').");
                return null;
            }
            string path = text.Substring(6);
            Transform t = null;
            if (!manyRoots)
                t = ctx.Roots[0].m_Transform.Find(path);
            else
            {
                int slash = path.IndexOf('/');
                string first = slash < 0 ? path : path.Substring(0, slash);
                GameObject root = Array.Find(ctx.Roots, r => r.m_Name == first);
                t = root == null ? null : slash < 0 ? root.m_Transform : root.m_Transform.Find(path.Substring(slash + 1));
            }
            if (t == null)
            {
                Debug.LogError("PrefabFormat: no object at '" + text + "'.");
                return null;
            }
            if (wanted.IsAssignableFrom(typeof(GameObject)))
                return t.m_GameObject;
            return t.m_GameObject.GetComponent(wanted);
        }
    }
}
