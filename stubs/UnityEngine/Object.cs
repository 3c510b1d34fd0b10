// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject
// and the serialization attributes. Messages, activation and the frame loop live in EngineHost (Engine.cs).
// Destroy is deferred as in Unity: the object goes at the end of the current frame (or at the start of the next
// EngineHost.Frame when called between frames) and compares equal to null from then on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    public class Object
    {
        private string m_Name = "";
        internal bool destroyed;

        public string name
        {
            get => this is Component c ? c.gameObject.name : m_Name;
            set
            {
                if (this is Component c)
                {
                    c.gameObject.name = value;
                }
                else
                {
                    m_Name = value;
                }
            }
        }

        /// <summary>Destroys the object at the end of the frame (a GameObject with its whole hierarchy).</summary>
        public static void Destroy(Object obj)
        {
            if (obj != null && !EngineHost.pendingDestroy.Contains(obj))
            {
                EngineHost.pendingDestroy.Add(obj);
            }
        }

        /// <summary>There is a single scene that is never replaced, so this only checks Unity's root rule.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            Transform t = (target as GameObject)?.transform ?? (target as Component)?.transform;
            if (t != null && t.parent != null)
            {
                EngineHost.Log("warning: DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
            }
        }

        /// <summary>The first component of type T (enabled or not) on an active scene object, in creation order.</summary>
        public static T FindObjectOfType<T>() where T : Object => EngineHost.Components<T>().FirstOrDefault();

        /// <summary>Copies the original's hierarchy into the scene at the original's world pose, with no parent.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            Transform t = (original as GameObject)?.transform ?? (original as Component)?.transform;
            return Cloner.Instantiate(original, null, t == null ? Vector3.zero : t.position,
                t == null ? Quaternion.identity : t.rotation);
        }

        /// <summary>Copies the original's hierarchy under parent (may be null) at a world position and rotation.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Cloner.Instantiate(original, parent, position, rotation);
        }

        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        private static bool IsNull(Object o) => o is null || o.destroyed;

        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool inScene;

        /// <summary>A new object in the scene: active, with a Transform at the origin.</summary>
        public GameObject(string name)
        {
            this.name = name;
            m_Transform = new Transform();
            Attach(m_Transform);
            inScene = true;
            EngineHost.scene.Add(this);
        }

        public Transform transform => m_Transform;
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => m_ActiveSelf;

        /// <summary>Active itself and all its parents, and part of the scene (a prefab template never is).</summary>
        public bool activeInHierarchy => inScene && !destroyed && ActiveInTree;

        internal bool ActiveInTree => m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.ActiveInTree);

        public void SetActive(bool value)
        {
            if (m_ActiveSelf != value)
            {
                m_ActiveSelf = value;
                EngineHost.Sync(this, true);
            }
        }

        public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T);

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, List<T> found)
        {
            if (go.ActiveInTree)
            {
                found.AddRange(go.components.OfType<T>());
                foreach (Transform child in go.m_Transform.m_Children)
                {
                    Collect(child.gameObject, found);
                }
            }
        }

        /// <summary>Adds the component after the ones its [RequireComponent] asks for; an active object gets
        /// Awake and OnEnable at once (outside loading). A RectTransform replaces the Transform.</summary>
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T), true);

        internal Component AddComponent(Type type, bool withRequired)
        {
            if (withRequired)
            {
                foreach (RequireComponent r in type.GetCustomAttributes<RequireComponent>(true))
                {
                    if (GetComponent(r.m_Type0) == null)
                    {
                        AddComponent(r.m_Type0, true);
                    }
                }
            }
            var c = (Component)Activator.CreateInstance(type, true);
            if (c is RectTransform rt)
            {
                m_Transform.MoveTo(rt);
                components[0] = rt;
                rt.m_GameObject = this;
                m_Transform = rt;
            }
            else
            {
                Attach(c);
            }
            EngineHost.SyncComponent(c);
            return c;
        }

        private void Attach(Component c)
        {
            c.m_GameObject = this;
            components.Add(c);
        }

        /// <summary>The first active scene object with the tag, in creation order; null if none.</summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            EngineHost.scene.FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool awoken;
        internal bool live;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.m_Transform;

        public string tag => m_GameObject.tag;

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();

        /// <summary>Engine-side reaction when the component becomes enabled and active (before OnEnable).</summary>
        internal virtual void OnEngineEnable()
        {
        }

        /// <summary>Engine-side reaction when the component stops being enabled and active (after OnDisable).</summary>
        internal virtual void OnEngineDisable()
        {
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        /// <summary>OnEnable/OnDisable follow a change while the object is active in the hierarchy.</summary>
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    EngineHost.SyncComponent(this);
                }
            }
        }

        internal bool isActiveAndEnabled => m_Enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Runs the routine up to its first yield now and the rest in later frames; on an inactive
        /// object it does nothing and returns null.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                EngineHost.Log("warning: Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            EngineHost.Step(co);
            if (!co.done)
            {
                EngineHost.coroutines.Add(co);
            }
            return co;
        }

        /// <summary>Calls the named method after time seconds of scaled time.</summary>
        public void Invoke(string methodName, float time) => EngineHost.AddInvoke(this, methodName, time, 0f);

        /// <summary>Calls the named method after time seconds, then every repeatRate seconds.</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            EngineHost.AddInvoke(this, methodName, time, repeatRate);

        public void CancelInvoke() => EngineHost.CancelInvokes(this, null);
        public void CancelInvoke(string methodName) => EngineHost.CancelInvokes(this, methodName);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }

    /// <summary>Unity's serialization rules, shared by Instantiate and JsonUtility.</summary>
    internal static class Serialized
    {
        private static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Public or [SerializeField] instance fields, not readonly, not [NonSerialized], base classes first.</summary>
        public static FieldInfo[] Fields(Type type)
        {
            if (!cache.TryGetValue(type, out FieldInfo[] fields))
            {
                var levels = new List<FieldInfo[]>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    levels.Insert(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        .ToArray());
                }
                cache[type] = fields = levels.SelectMany(l => l).ToArray();
            }
            return fields;
        }

        /// <summary>A plain [Serializable] class or struct of the game (not a .NET collection or delegate).</summary>
        public static bool IsPlain(Type t) =>
            t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && !t.IsArray && !t.IsPrimitive
            && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t)
            && !(t.FullName ?? "System.").StartsWith("System.");

        public static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
    }

    /// <summary>Instantiate: deep copy of a hierarchy with its serialized fields, references remapped.</summary>
    internal static class Cloner
    {
        public static T Instantiate<T>(T original, Transform parent, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = (original as GameObject) ?? (original as Component)?.gameObject;
            if (source == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null or not a GameObject or Component.");
            }
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            EngineHost.hold++;
            try
            {
                copy = CopyTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToList())
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
                copy.transform.SetParent(parent, false);
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            finally
            {
                EngineHost.hold--;
            }
            EngineHost.Sync(copy, true);
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, m_ActiveSelf = source.m_ActiveSelf };
            map[source] = go;
            foreach (Component c in source.components)
            {
                map[c] = c is Transform && !(c is RectTransform) ? go.transform : go.AddComponent(c.GetType(), false);
            }
            foreach (Transform child in source.transform.m_Children)
            {
                CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
            }
            return go;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Serialized.Fields(from.GetType()))
            {
                if (TryCopy(f.GetValue(from), f.FieldType, map, out object value))
                {
                    f.SetValue(to, value);
                }
            }
        }

        /// <summary>Copies a serialized value; false for what Unity does not serialize (the copy keeps its default).</summary>
        private static bool TryCopy(object value, Type type, Dictionary<Object, Object> map, out object copy)
        {
            copy = value;
            if (value == null || value is string || type.IsValueType)
            {
                return true;
            }
            if (value is Object o)
            {
                copy = map.TryGetValue(o, out Object mapped) ? mapped : o;
                return true;
            }
            if (value is Array array && array.Rank == 1)
            {
                Array result = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    if (TryCopy(array.GetValue(i), type.GetElementType(), map, out object item))
                    {
                        result.SetValue(item, i);
                    }
                }
                copy = result;
                return true;
            }
            if (Serialized.IsList(type))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object element in (IList)value)
                {
                    list.Add(TryCopy(element, type.GetGenericArguments()[0], map, out object item) ? item : null);
                }
                copy = list;
                return true;
            }
            if (Serialized.IsPlain(value.GetType()))
            {
                copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, map);
                return true;
            }
            return false;
        }
    }
}
