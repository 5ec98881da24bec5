// Stands in for Unity's scene files: builds a scene from the table in scenes.json (embedded), and makes the
// blank placeholders that stand in for the scene objects, children and components nobody wrote down.
//
// scenes.json: { "SceneName": { "objects": [ ... ], "fields": { ... } }, ... }
//   "objects": the scripts the scene holds, in order; one GameObject each (a root object, a placeholder).
//     "TypeName"                                   one object named after the type
//     { "type": "WheelController", "name": "Wheel", "count": 5 }   five objects, Wheel1..Wheel5
//     { "type": "LineManager", "children": 30 }   also 30 child placeholders named 1..30 (or a list of names)
//     { ..., "values": { "WheelNumber": [1, 2, 3, 4, 5] } }   serialized values (an array: one for each object)
//     { ..., "parent": "UIRoot/Table/Reels" }     placed under that path (a root object, then placeholders)
//   "components": components (with their serialized values) on a field's placeholder, keyed "ScriptType.field":
//     "BubbleManager.RightBubblePanel": [ { "type": "TweenScale", "tweenGroup": 1 } ]
//     "WheelController.BonusCoinsGroup/*/*": [ ... ]   children the code finds under it; * is any one name
//     a component of the field's own type is the field's component; "onFinished": [ { "target": "FeedBackManager",
//     "method": "SubmitAnswers" } ] wires a tween's end to a script the scene holds
//     an Animator's "events": [ { "functionName": "addCoin", "time": 1 } ] are its clip's, sent to the object's scripts
//   "parents": where a field's placeholder sits, a path under the script's object, keyed "ScriptType.field":
//     "PopupWindowManager.MiddleButton": "NormalPopupWindow/MiddleButtonTitle"   (a child of that name is reused)
//     "AnimationManager.KingAnimInPreview": "/StrikeBackHelper/StrikeBackPanel"   (from a root object of the scene)
//     "LockWheelsManager.WheelLockNumber": [ "LockWheelGroup1", ... ]   an array's elements: one path each (or one for all)
//   "inactive": the fields whose placeholder the scene keeps hidden until the code shows it, as "ScriptType.field":
//     [ "PurchaseManager.MainPurchaseShop" ]
//   "fields": serialized arrays, keyed "ScriptType.field":
//     "TableController.WildWheels": 5             the length (default 0)
//     "WheelController.myIcons": ["icon1", ...]    the element objects' names (the length is the count)
//     "AssetBundleInfo.ResourcesName": ["*"]       strings; "*" is the object's own name past its platform prefix
//     "AnimationManager.mKingPuppyUIAtlas": "KingPuppy"   a single field's placeholder: its object's name
// Loading: every serialized field (public, or [SerializeField]) still null is filled: a script type the scene
// holds -> that script (an array of it -> all of them in order); GameObject -> a placeholder child of the
// script's object named after the field; a component -> such a child with that component (a game script made
// so is filled the same way); Texture2D/AudioClip/Material/Shader... -> a blank asset; strings -> "" and
// arrays/lists -> the table's length, elements named by the table or field name + index from 1. Then Awake and
// OnEnable on all; Start comes before the first Update.
// A placeholder makes a missing child on FindChild and a missing component on GetComponent (Awake run).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class SceneLoader
    {
        static Dictionary<string, JsonElement> table;
        static List<Component> held = new List<Component>();
        static JsonElement fields;
        static JsonElement components;
        static JsonElement inactive;
        static JsonElement parents;
        static List<MonoBehaviour> deferred;

        static Dictionary<string, JsonElement> Table
        {
            get
            {
                if (table == null)
                {
                    using (var stream = typeof(SceneLoader).Assembly.GetManifestResourceStream("UnityEngine.scenes.json"))
                    using (var reader = new StreamReader(stream))
                    {
                        table = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(reader.ReadToEnd());
                    }
                }
                return table;
            }
        }

        internal static bool Has(string scene) => Table.ContainsKey(scene);

        internal static void Load(string scene)
        {
            var spec = Table[scene];
            types.Clear();
            fields = spec.TryGetProperty("fields", out var f) ? f : default;
            components = spec.TryGetProperty("components", out var k) ? k : default;
            inactive = spec.TryGetProperty("inactive", out var h) ? h : default;
            parents = spec.TryGetProperty("parents", out var p) ? p : default;
            held = new List<Component>();
            Batch(() =>
            {
                foreach (var entry in spec.TryGetProperty("objects", out var objects) ? objects.EnumerateArray() : Enumerable.Empty<JsonElement>())
                {
                    AddObjects(entry);
                }
                foreach (var c in held.ToArray())
                {
                    Fill(c, new List<Component> { c });
                }
            });
        }

        static void AddObjects(JsonElement entry)
        {
            bool simple = entry.ValueKind == JsonValueKind.String;
            string typeName = simple ? entry.GetString() : entry.GetProperty("type").GetString();
            string name = !simple && entry.TryGetProperty("name", out var n) ? n.GetString() : typeName;
            int count = !simple && entry.TryGetProperty("count", out var k) ? k.GetInt32() : 1;
            var type = FindType(typeName);
            for (int i = 1; i <= count; i++)
            {
                var go = new GameObject(count > 1 ? name + i : name) { placeholder = true };
                if (!simple && entry.TryGetProperty("parent", out var parent))
                {
                    go.transform.SetParent(PathObject(parent.GetString()).transform, false);
                }
                if (type == null)
                {
                    Debug.LogWarning("The referenced script (" + typeName + ") on this Behaviour is missing!");
                }
                else
                {
                    var script = go.AddComponent(type);
                    held.Add(script);
                    if (!simple && entry.TryGetProperty("values", out var values))
                    {
                        foreach (var value in values.EnumerateObject())
                        {
                            SetValue(script, value.Name, value.Value.ValueKind == JsonValueKind.Array && count > 1 ? value.Value[i - 1] : value.Value);
                        }
                    }
                }
                if (!simple && entry.TryGetProperty("children", out var children))
                {
                    var names = children.ValueKind == JsonValueKind.Number
                        ? Enumerable.Range(1, children.GetInt32()).Select(j => j.ToString())
                        : children.EnumerateArray().Select(j => j.GetString());
                    foreach (var childName in names)
                    {
                        MakeChild(go, childName);
                    }
                }
            }
        }

        // The object at a path: its first name is a root object of the scene (made if missing), the rest placeholders.
        static GameObject PathObject(string path)
        {
            var names = path.Split('/');
            var current = held.Select(c => c.gameObject).FirstOrDefault(g => g.name == names[0] && g.transform.parent == null)
                ?? new GameObject(names[0]) { placeholder = true };
            foreach (var name in names.Skip(1))
            {
                current = current.transform.FindChild(name).gameObject;
            }
            return current;
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        static Type FindType(string name)
        {
            if (!types.TryGetValue(name, out var found))
            {
                found = Player.ScriptAssemblies.Append(typeof(SceneLoader).Assembly)
                    .SelectMany(a => a.GetTypes())
                    .FirstOrDefault(t => (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t));
                types[name] = found;
            }
            return found;
        }

        static bool IsScript(Type type) => Player.ScriptAssemblies.Contains(type.Assembly);

        // Components added inside a batch wake (if active) when the batch ends, after every field is filled.
        internal static bool Defer(MonoBehaviour b)
        {
            deferred?.Add(b);
            return deferred != null;
        }

        static void Batch(Action build)
        {
            if (deferred != null)
            {
                build();
                return;
            }
            deferred = new List<MonoBehaviour>();
            try
            {
                build();
            }
            finally
            {
                var woken = deferred;
                deferred = null;
                foreach (var b in woken)
                {
                    if (b.owner.activeInHierarchy)
                    {
                        Messages.Awaken(b);
                    }
                }
            }
        }

        internal static GameObject MakeChild(GameObject parent, string name)
        {
            var go = new GameObject(name) { placeholder = true };
            go.transform.SetParent(parent.transform, false);
            if (parent.sceneKey != null)
            {
                go.sceneKey = parent.sceneKey + "/" + name;
                AddComponents(go);
            }
            return go;
        }

        internal static GameObject MakeAsset(string name) => new GameObject(name) { placeholder = true, asset = true };

        internal static T MakeComponent<T>(GameObject go)
        {
            var type = typeof(T);
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
            {
                return default;
            }
            Component c = null;
            Batch(() =>
            {
                c = go.AddComponent(type);
                if (IsScript(type))
                {
                    Fill(c, new List<Component> { c });
                }
            });
            return (T)(object)c;
        }

        static void Fill(Component c, List<Component> making)
        {
            for (var t = c.GetType(); t != null && IsScript(t); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute));
                    if (serialized && f.GetValue(c) == null)
                    {
                        var value = Make(f.FieldType, c, f.Name, c.GetType().Name + "." + f.Name, t.Name + "." + f.Name, making);
                        if (value != null)
                        {
                            f.SetValue(c, value);
                            var go = value as GameObject ?? (value as Component)?.gameObject;
                            if (go != null && go.placeholder)
                            {
                                go.sceneKey = c.GetType().Name + "." + f.Name;
                                AddComponents(go);
                                if (inactive.ValueKind == JsonValueKind.Array && inactive.EnumerateArray().Any(e => e.GetString() == go.sceneKey))
                                {
                                    go.SetActive(false);
                                }
                            }
                        }
                    }
                }
            }
        }

        // The components the table lists for a field's placeholder, with their values set by member name.
        static void AddComponents(GameObject go)
        {
            if (components.ValueKind != JsonValueKind.Object)
            {
                return;
            }
            var key = go.sceneKey.Split('/');
            var list = components.EnumerateObject().Select(p => (pattern: p.Name.Split('/'), p.Value))
                .FirstOrDefault(p => p.pattern.Length == key.Length && p.pattern.Zip(key).All(n => n.First == "*" || n.First == n.Second)).Value;
            if (list.ValueKind != JsonValueKind.Array)
            {
                return;
            }
            var listed = new List<Component>();
            foreach (var entry in list.EnumerateArray())
            {
                var type = FindType(entry.GetProperty("type").GetString());
                var component = go.GetComponents<Component>().FirstOrDefault(c => c.GetType() == type && !listed.Contains(c)) ?? go.AddComponent(type);
                listed.Add(component);
                foreach (var value in entry.EnumerateObject().Where(p => p.Name != "type"))
                {
                    SetValue(component, value.Name, value.Value);
                }
            }
        }

        // A serialized value by member name (a field, public or not, or a property).
        static void SetValue(Component component, string name, JsonElement value)
        {
            var member = component.GetType().GetMember(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).First();
            var memberType = member is FieldInfo field ? field.FieldType : ((PropertyInfo)member).PropertyType;
            var converted = memberType == typeof(List<EventDelegate>)
                ? value.EnumerateArray().Select(d => new EventDelegate((MonoBehaviour)held.First(c => c.GetType().Name == d.GetProperty("target").GetString()),
                    d.GetProperty("method").GetString())).ToList()
                : JsonSerializer.Deserialize(value.GetRawText(), memberType);
            if (member is FieldInfo f)
            {
                f.SetValue(component, converted);
            }
            else
            {
                ((PropertyInfo)member).SetValue(component, converted);
            }
        }

        static object Make(Type type, Component owner, string name, string key, string declaredKey, List<Component> making)
        {
            if (type == typeof(string))
            {
                return "";
            }
            bool isList = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
            if (type.IsArray || isList)
            {
                var element = isList ? type.GetGenericArguments()[0] : type.GetElementType();
                var items = Elements(element, owner, name, Spec(key) ?? Spec(declaredKey), making, key);
                var array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(items[i], i);
                }
                return isList ? Activator.CreateInstance(type, array) : array;
            }
            if (Spec(key) is { ValueKind: JsonValueKind.String } objectName)
            {
                name = objectName.GetString();
            }
            return typeof(Object).IsAssignableFrom(type) ? Single(type, owner, name, making, Under(owner, key, 0)) : null;
        }

        // Where the table places a field's placeholder (an array's element: one path for all, or a list, one each).
        static GameObject Under(Component owner, string key, int index)
        {
            if (parents.ValueKind != JsonValueKind.Object || !parents.TryGetProperty(key, out var path))
            {
                return owner.gameObject;
            }
            string place = (path.ValueKind == JsonValueKind.Array ? path[index] : path).GetString();
            return place.StartsWith("/") ? PathObject(place.Substring(1)) : owner.transform.FindChild(place).gameObject;
        }

        static JsonElement? Spec(string key) =>
            fields.ValueKind == JsonValueKind.Object && fields.TryGetProperty(key, out var spec) ? spec : (JsonElement?)null;

        static List<object> Elements(Type element, Component owner, string name, JsonElement? spec, List<Component> making, string key)
        {
            if (spec == null && typeof(Object).IsAssignableFrom(element) && held.Any(element.IsInstanceOfType))
            {
                return held.Where(element.IsInstanceOfType).Cast<object>().ToList();
            }
            var names = spec?.ValueKind == JsonValueKind.Array ? spec.Value.EnumerateArray().Select(e => e.GetString()).ToList() : null;
            int count = names?.Count ?? (spec?.ValueKind == JsonValueKind.Number ? spec.Value.GetInt32() : 0);
            var items = new List<object>();
            for (int i = 0; i < count; i++)
            {
                string itemName = names?[i] ?? name + (i + 1);
                if (element == typeof(string))
                {
                    items.Add(names?[i] == "*" ? owner.name.Substring(owner.name.IndexOf('_') + 1) : names?[i] ?? "");
                }
                else if (typeof(Object).IsAssignableFrom(element))
                {
                    items.Add(Single(element, owner, itemName, making, Under(owner, key, i)));
                }
                else
                {
                    items.Add(element.IsValueType ? Activator.CreateInstance(element) : null);
                }
            }
            return items;
        }

        static object Single(Type type, Component owner, string name, List<Component> making, GameObject under = null)
        {
            under = under ?? owner.gameObject;
            var existing = held.Concat(making).FirstOrDefault(type.IsInstanceOfType);
            if (existing != null)
            {
                return existing;
            }
            var made = under.transform.children.Find(c => c.name == name && !c.destroyed)?.gameObject;
            if (type == typeof(GameObject))
            {
                return made ?? MakeChild(under, name);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                var go = made ?? MakeChild(under, name);
                if (type.IsAssignableFrom(typeof(Transform)))
                {
                    return go.transform;
                }
                if (type.IsAbstract)
                {
                    return null;
                }
                var c = go.AddComponent(type);
                if (IsScript(type))
                {
                    Fill(c, making.Append(c).ToList());
                }
                return c;
            }
            var asset = type == typeof(Texture) ? new Texture2D() : type.IsAbstract || type == typeof(Object) ? null : (Object)Activator.CreateInstance(type, true);
            if (asset != null)
            {
                asset.name = name;
            }
            return asset;
        }
    }
}
