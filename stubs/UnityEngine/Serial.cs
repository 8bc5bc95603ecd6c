// Stand-in for the Unity engine: which fields Unity's serializer sees, the empty values it gives them,
// the deep copy behind Instantiate, and JsonUtility on top of Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine.Events;

namespace UnityEngine
{
    static class Serial
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>
        /// Any class marked [Serializable] passes, Dictionary included, and so does an array or
        /// list of arrays or lists; Unity's serializer skips both.
        /// </summary>
        static bool Serializable(Type t) =>
            t.IsArray ? Serializable(t.GetElementType())
            : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? Serializable(t.GetGenericArguments()[0])
            : t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)
              || (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(t);

        // Public and [SerializeField] instance fields of the type and its bases, up to the engine's own classes.
        internal static FieldInfo[] Fields(Type type)
        {
            if (cache.TryGetValue(type, out var known)) return known;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Component)
                 && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly && Serializable(f.FieldType)));
            return cache[type] = list.ToArray();
        }

        // Strings, arrays, lists and serializable classes left null are made empty, as Unity's serializer does.
        internal static void FillEmpty(object o, int depth = 0)
        {
            // Filling stops after eight levels of nesting here, where Unity's serializer goes down
            // ten.
            if (depth > 7) return;
            foreach (var f in Fields(o.GetType()))
            {
                var t = f.FieldType;
                if (t.IsValueType || typeof(Object).IsAssignableFrom(t) || f.GetValue(o) != null) continue;
                var v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t, true);
                f.SetValue(o, v);
                if (!(v is string) && !(v is IList)) FillEmpty(v, depth + 1);
            }
        }

        internal static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = Copy(source, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c)
                    foreach (var f in Fields(c.GetType())) f.SetValue(pair.Value, Map(f.GetValue(c), map));
            return copy;
        }

        static GameObject Copy(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.activeSelf = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            // Only the rotation and rect size are carried over, so the copy and each of its
            // children start at local position zero; Unity's copy keeps the original's positions.
            copy.transform.localRotation = source.transform.localRotation;
            if (source.transform is RectTransform r) ((RectTransform)copy.transform).size = r.size;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (var child in source.transform.children) Copy(child.gameObject, map).transform.SetParent(copy.transform);
            return copy;
        }

        // References into the copied hierarchy point at the copies; lists, arrays, events and serializable classes are copied deep.
        static object Map(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is UnityEventBase e) return e.CloneFor(map);
            if (v is Array a)
            {
                var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Map(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList l)
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in l) n.Add(Map(x, map));
                return n;
            }
            var copy = Activator.CreateInstance(v.GetType(), true);
            foreach (var f in Fields(v.GetType())) f.SetValue(copy, Map(f.GetValue(v), map));
            return copy;
        }

        internal class Resolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type t) => Fields(t).Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        // A UnityEngine.Object inside the data is written as its instance id and read back as the live object.
        internal class Reference : JsonConverter
        {
            public override bool CanConvert(Type t) => typeof(Object).IsAssignableFrom(t);

            public override void WriteJson(JsonWriter w, object value, JsonSerializer s)
                => new JObject { ["instanceID"] = value is Object o && o ? o.id : 0 }.WriteTo(w);

            public override object ReadJson(JsonReader r, Type t, object existing, JsonSerializer s)
            {
                if (r.TokenType == JsonToken.Null) return null;
                return Object.live.TryGetValue((int)JObject.Load(r)["instanceID"], out var o) ? o : null;
            }
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new Serial.Resolver(),
            Converters = { new Serial.Reference() },
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        /// <summary>
        /// A bare array or list is written here as a JSON array; Unity's JsonUtility does not write
        /// one this way, as it takes a plain class or struct, a MonoBehaviour or a
        /// ScriptableObject.
        /// </summary>
        public static string ToJson(object obj) => obj == null ? "" : JsonConvert.SerializeObject(obj, settings);

        public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default : JsonConvert.DeserializeObject<T>(json, settings);
    }
}
