// Stand-in for Unity's engine (UnityEngine): the base of engine objects, with Unity's null
// semantics, Destroy, and Instantiate copying a whole object tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        public override string ToString() => $"{name} ({GetType().FullName})";

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !Alive(a), bNull = !Alive(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        /// <summary>Destroys at the end of the frame, or once t seconds of scaled time have passed.</summary>
        public static void Destroy(Object obj, float t)
        {
            if (Alive(obj))
            {
                Engine.ScheduleDestroy(obj, t);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (Alive(obj))
            {
                Engine.DestroyNow(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go != null)
            {
                // Marks the root of whatever tree the object belongs to, even when a child is
                // passed. Unity applies DontDestroyOnLoad only to root objects or their components
                // and only warns when given a child.
                go.transform.root.gameObject.keepOnLoad = true;
            }
        }

        public static T FindAnyObjectByType<T>() where T : Object
        {
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T self) return self;
                T c = go.GetComponent<T>();
                if (c != null) return c;
            }
            return null;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object =>
            Clone(original, parent, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Clone(original, null, position, rotation);

        private static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation)
            where T : Object
        {
            if (!Alive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original is Component comp ? comp.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            using (Engine.DeferActivation())
            {
                copy = CopyTree(source, map);
                foreach (var pair in map.ToList())
                {
                    if (pair.Key is Component from && !(from is Transform))
                    {
                        CopyFields(from, (Component)pair.Value, map);
                    }
                }
                copy.name = source.name + "(Clone)";
                if (parent != null)
                {
                    copy.transform.SetParent(parent, false);
                }
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            }
            Engine.SyncTree(copy);
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag };
            copy.activeSelfValue = source.activeSelf;
            map[source] = copy;
            Transform st = source.transform, ct = copy.transform;
            map[st] = ct;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var made = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(made);
                map[c] = made;
            }
            foreach (Transform child in st.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.SetParent(ct, false);
            }
            return copy;
        }

        /// <summary>
        /// Copies what Unity serializes: public or [SerializeField] fields of serializable types
        /// (every field of the stand-in's own components). References into the copied tree point
        /// at the copies.
        /// </summary>
        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType) || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (!engineType && !((f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        /// <summary>
        /// As Unity's serializer does for a new script, serialized strings, arrays, lists and
        /// [Serializable] objects start empty rather than null.
        /// </summary>
        internal static void InitSerialized(Component c)
        {
            for (Type t = c.GetType(); t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    if (f.IsInitOnly || f.GetValue(c) != null || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serializable(ft)) continue;
                    if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) || ft.IsClass && ft.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(ft))
                    {
                        f.SetValue(c, Activator.CreateInstance(ft, true));
                    }
                }
            }
        }

        private static bool Serializable(Type t)
        {
            // Arrays and lists are checked recursively, so an array of arrays or a list of lists
            // counts as serializable here. Unity's serializer does not serialize nested
            // collections like these.
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || t.Assembly == typeof(Object).Assembly && t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _:
                    return value;
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(CopyValue(item, map));
                    return newList;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || type.Assembly == typeof(Object).Assembly && type.IsValueType)
            {
                return value;
            }
            object copy = Activator.CreateInstance(type, true);
            CopyFields(value, copy, map);
            return copy;
        }
    }
}
