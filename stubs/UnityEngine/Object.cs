// Stand-in for the Unity engine: UnityEngine.Object (a destroyed object compares equal to null),
// Instantiate with Unity's copy of serialized fields, Destroy, DontDestroyOnLoad, and the
// serialization attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        /// <summary>
        /// The item name is dropped in this stub, unlike Unity's ContextMenu, which keeps it in
        /// menuItem.
        /// </summary>
        public ContextMenu(string itemName) { }
    }

#pragma warning disable CS0660, CS0661 // == treats destroyed as null; Equals stays reference equality
    public class Object
    {
        internal string m_Name;
        internal bool m_Destroyed;

        public string name
        {
            get => this is Component c ? c.m_GameObject?.m_Name : m_Name;
            set { if (this is Component c) c.m_GameObject.m_Name = value; else m_Name = value; }
        }

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.m_Destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aAlive = Alive(a), bAlive = Alive(b);
            if (!aAlive || !bAlive) return aAlive == bAlive;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => Alive(o);

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object => Cloner.Instantiate(original, null, false);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Cloner.Instantiate(original, parent, false);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            Cloner.Instantiate(original, parent, worldPositionStays);

        /// <summary>Destroys at the end of the frame, or after t seconds of the clock.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (Alive(obj)) Engine.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (Alive(obj)) Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!Alive(go)) return;
            if (!ReferenceEquals(go.transform.m_Parent, null))
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
            else
                Engine.KeepOnLoad(go);
        }
    }
#pragma warning restore CS0660, CS0661

#pragma warning disable SYSLIB0050 // the [Serializable]/[NonSerialized] flags are what Unity reads
    /// <summary>What Instantiate does: clones a hierarchy and copies serialized fields.</summary>
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (ReferenceEquals(srcRoot, null))
            {
                // An asset (sprite, clip...): a shallow copy with the serialized fields.
                var copy = (T)CreateInstance(original.GetType());
                CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), 0);
                copy.m_Name = original.m_Name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject root = CloneTree(srcRoot, map, pairs);
            foreach (var (src, dst) in pairs) CopyFields(src, dst, map, 0);
            root.m_Name = srcRoot.m_Name + "(Clone)";

            if (!ReferenceEquals(parent, null))
            {
                Vector3 worldPos = srcRoot.transform.position;
                root.transform.AttachTo(parent);
                if (worldPositionStays) root.transform.position = worldPos;
            }
            else
            {
                root.transform.m_LocalPosition = srcRoot.transform.position;
            }
            Engine.Refresh(root);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.m_Name, src.transform is RectTransform, false);
            go.m_Active = src.m_Active;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            pairs.Add((src.transform, go.transform));
            foreach (Component c in src.m_Components)
            {
                if (c is Transform) continue;
                Component copy = go.AddComponentInternal(c.GetType(), false);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in src.transform.m_Children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map, pairs);
                childCopy.transform.AttachTo(go.transform);
            }
            return go;
        }

        internal static object CreateInstance(Type t)
        {
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        private static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        private static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            // A null field stays null in the copy, unlike Unity, whose serializer has no null for
            // fields of [Serializable] classes and gives the clone a new default instance.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string || v is Delegate) return v;
            if (depth > 10) return null;
            if (v is Array arr)
            {
                var copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            object instance = CreateInstance(t);
            CopyFields(v, instance, map, depth + 1);
            return instance;
        }

        /// <summary>The fields Unity would serialize: public or [SerializeField], not static,
        /// readonly, const or [NonSerialized], of a serializable type.</summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out FieldInfo[] cached)) return cached;
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                        if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                        if (IsSerializable(f.FieldType)) list.Add(f);
                    }
                }
                return fieldCache[type] = list.ToArray();
            }
        }

        private static bool IsSerializable(Type t)
        {
            // Any struct and any delegate counts as serialized in this stub, so a delegate keeps
            // the same reference in the clone. Unity skips delegate fields, and structs without
            // [Serializable] other than its own built-in types.
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            // [Serializable] classes of the game and the stand-ins; not the framework's collections.
            return t.IsClass && !t.IsAbstract && !t.IsGenericType && (t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly
                   && !(t.Namespace ?? "").StartsWith("System");
        }
    }
#pragma warning restore SYSLIB0050
}
