// Part of the stand-in for the Unity engine: the object model (Object with its "fake null",
// Instantiate, Destroy and the searches; Component, Behaviour, MonoBehaviour, GameObject,
// ScriptableObject), the yield instructions and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        /// <summary>Set once the engine has destroyed the object; it then compares equal to null.</summary>
        internal bool destroyed;

        /// <summary>A component's name is its GameObject's.</summary>
        public string name
        {
            get { return this is Component c ? c.gameObject.objectName : objectName; }
            set
            {
                if (this is Component c) { c.gameObject.objectName = value; }
                else { objectName = value; }
            }
        }

        static bool IsNull(Object o) => (object)o == null || o.destroyed;

        public static implicit operator bool(Object o) => !IsNull(o);

        public static bool operator ==(Object a, Object b)
        {
            if ((object)a == null || (object)b == null) { return IsNull(a) && IsNull(b); }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);

        /// <summary>Destroys the object at the end of the frame.</summary>
        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (obj) { Host.pendingDestroys.Add((obj, Time.time + t)); }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) { go.keptOnLoad = true; }
        }

        /// <summary>Objects on active GameObjects only, unless inactive ones are included.</summary>
        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in Host.objects.Where(o => includeInactive || o.activeInHierarchy))
            {
                if (go is T g) { found.Add(g); }
                found.AddRange(go.components.OfType<T>());
            }
            return found.ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>
        /// Deep copy of the original's hierarchy and components, the root named "(Clone)", with no
        /// parent (at the original's world pose) or under the parent (at its local pose). Fields
        /// are copied by reflection:
        /// - references to objects inside the copied hierarchy point to the copies, also in arrays
        ///   and lists (which are copied); other objects (assets, scene objects) are shared;
        /// - [Serializable] classes are copied field by field, other classes are shared;
        /// - delegates and System types other than arrays and lists (dictionaries, queues, ...)
        ///   keep the copy's own initial value, as Unity does not serialize them; so do
        ///   [NonSerialized] fields.
        /// Awake and OnEnable then run on the copy if it is active.
        /// </summary>
        static Object Clone(Object original, Transform parent)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(source, map);
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, pair.Value, c.GetType(), map);
                    if (c is Behaviour b) { ((Behaviour)pair.Value).enabledFlag = b.enabledFlag; }
                    if (c is Animator a) { ((Animator)pair.Value).CopyStates(a); }
                }
            }
            root.name = source.name + "(Clone)";
            if (parent != null)
            {
                root.transform.parentTransform = parent;
                parent.children.Add(root.transform);
            }
            else
            {
                root.transform.localPosition = source.transform.position;
                root.transform.localRotation = source.transform.rotation;
                root.transform.localScale = source.transform.lossyScale;
            }
            Host.Refresh(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { activeSelfFlag = source.activeSelfFlag, tag = source.tag };
            map[source] = go;
            Transform t = go.transform, st = source.transform;
            map[st] = t;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                map[c] = go.CreateComponent(c.GetType());
            }
            foreach (Transform child in st.children)
            {
                Transform childCopy = CloneTree(child.gameObject, map).transform;
                childCopy.parentTransform = t;
                t.children.Add(childCopy);
            }
            return go;
        }

        internal static void CopyFields(object source, object copy, Type type, Dictionary<object, object> map)
        {
            for (; type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour)
                && type != typeof(ScriptableObject) && type != typeof(Object) && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && TryCopy(f.GetValue(source), map, out object value))
                    {
                        f.SetValue(copy, value);
                    }
                }
            }
        }

        static bool TryCopy(object value, Dictionary<object, object> map, out object copy)
        {
            copy = value;
            if (value == null || value is string || value.GetType().IsValueType) { return true; }
            if (map.TryGetValue(value, out copy)) { return true; }
            copy = value;
            if (value is Object) { return true; }
            Type type = value.GetType();
            if (value is Array array)
            {
                Array a = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < a.Length; i++) { a.SetValue(TryCopy(array.GetValue(i), map, out object e) ? e : array.GetValue(i), i); }
                copy = a;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) { list.Add(TryCopy(item, map, out object e) ? e : item); }
                copy = list;
                return true;
            }
            if (value is Delegate || (type.Namespace ?? "") == "System" || (type.Namespace ?? "").StartsWith("System."))
            {
                return false;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false))
            {
                copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                    ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                CopyFields(value, copy, type, map);
            }
            return true;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;

        public T GetComponent<T>() => owner.GetComponent<T>();
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => owner.GetComponentInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        /// <summary>Turning a MonoBehaviour off (on) calls its OnDisable (OnEnable).</summary>
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) { return; }
                enabledFlag = value;
                Enabled(value);
                if (this is MonoBehaviour mb) { Host.Refresh(mb); }
            }
        }

        /// <summary>An engine component's reaction to being turned on or off.</summary>
        internal virtual void Enabled(bool value) { }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Awake called; OnEnable called (and no OnDisable since); Start called.</summary>
        internal bool awoken, live, started;

        /// <summary>Runs the routine at once up to its first yield; the frame step resumes it.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Host.Resume(coroutine);
            return coroutine;
        }

        /// <summary>Calls the method (non-public too) after time seconds of scaled time.</summary>
        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add((this, methodName, Time.time + time));
        }
    }

    public class ScriptableObject : Object
    {
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        /// <summary>Marked by DontDestroyOnLoad.</summary>
        internal bool keptOnLoad;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)CreateComponent(typeof(Transform));
            Host.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";

        public bool activeSelf => activeSelfFlag;

        public bool activeInHierarchy =>
            activeSelfFlag && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) { return; }
            activeSelfFlag = value;
            Host.Refresh(this);
        }

        /// <summary>An active object with the name, or null.</summary>
        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        /// <summary>Adds the [RequireComponent] types first; Awake runs at once if the object is active.</summary>
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(c => require.type.IsInstanceOfType(c))) { AddComponent(require.type); }
            }
            Component component = CreateComponent(type);
            if (component is MonoBehaviour mb) { Host.Refresh(mb); }
            return component;
        }

        /// <summary>A new component, without any message.</summary>
        internal Component CreateComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.owner = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) => Tree(includeInactive).SelectMany(o => o.components.OfType<T>()).FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => Tree(false).SelectMany(o => o.components.OfType<T>()).ToArray();

        /// <summary>This object and its parents, active ones only.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T>() is T found) { return found; }
            }
            return default;
        }

        /// <summary>This object and its descendants, depth-first pre-order.</summary>
        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) { yield break; }
            yield return this;
            foreach (Transform child in transform.children.ToArray())
            {
                foreach (GameObject o in child.gameObject.Tree(includeInactive)) { yield return o; }
            }
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        /// <summary>Resumed at the first frame after resumeFrame with Time.time at least resumeTime.</summary>
        internal int resumeFrame;
        internal float resumeTime;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }
}
