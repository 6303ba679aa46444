// Stand-in for the Unity engine's core (no Unity code): objects, components, the hierarchy, cloning, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().Name + ")";
        public static T Instantiate<T>(T original) where T : Object => Cloner.Clone(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Cloner.Clone(original, position, rotation);
        public static void Destroy(Object obj, float t = 0) => Host.destroys.Add((obj, Time.time + t));
        public static void DontDestroyOnLoad(Object target) => (target as GameObject ?? ((Component)target).gameObject).keep = true;
        public static T FindObjectOfType<T>() where T : Object => Host.objects.Where(g => g.live).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly RectTransform rect;
        internal bool asset, keep, active = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            // In this stub every object gets a RectTransform as its transform, whereas a plain
            // Unity GameObject has a Transform, so a cast to RectTransform succeeds here where it
            // would fail in Unity.
            rect = new RectTransform();
            Attach(rect);
            Host.objects.Add(this);
        }

        public Transform transform => rect;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (rect.parent == null || rect.parent.gameObject.activeInHierarchy);
        internal bool live => !destroyed && !asset && activeInHierarchy;

        /// <summary>
        /// Activation only sends Awake to behaviours not yet woken; OnEnable and OnDisable are
        /// never sent, whereas Unity sends them on every activation change.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (value)
            {
                Wake();
            }
            else
            {
                Host.StopInactive();
            }
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        internal void Wake()
        {
            if (!asset && !destroyed && activeInHierarchy)
            {
                AwakeTree();
            }
        }

        void AwakeTree()
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour m && !m.awoken)
                {
                    m.awoken = true;
                    Host.Call(m, "Awake", null);
                }
            }
            foreach (Transform t in rect.children.ToArray())
            {
                if (t.gameObject.active)
                {
                    t.gameObject.AwakeTree();
                }
            }
        }

        internal void MarkAsset()
        {
            asset = true;
            foreach (Transform t in rect.children)
            {
                t.gameObject.MarkAsset();
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour)
            {
                Wake();
            }
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        /// <summary>
        /// In this stub a tag that is not defined gives null here, and an empty array in
        /// FindGameObjectsWithTag, whereas Unity throws for undefined tags.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(g => g.live && g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(g => g.live && g.tag == tag).ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T found = includeInactive || activeInHierarchy ? GetComponent<T>() : default;
            foreach (Transform t in rect.children)
            {
                if (found != null)
                {
                    break;
                }
                found = t.gameObject.GetComponentInChildren<T>(includeInactive);
            }
            return found;
        }

        public void SendMessage(string methodName, object value = null)
        {
            if (!Host.Send(this, methodName, value))
            {
                Host.Error("SendMessage " + methodName + " has no receiver on " + name);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Time.time + time));
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float resumeAt;
        internal bool done;
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal Transform() { }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            if (p != null)
            {
                p.children.Add(this);
                if (p.gameObject.asset)
                {
                    gameObject.MarkAsset();
                }
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScale = p == null ? scale : Div(scale, p.lossyScale);
            }
            gameObject.Wake();
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p) => Div(Quaternion.Inverse(rotation) * (p - position), lossyScale);
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        internal RectTransform() { }

        /// <summary>
        /// This is just the x and y of localPosition, with no anchors or pivot taken into account,
        /// whereas Unity measures anchoredPosition from the anchors.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    // Instantiate: copies a whole tree; references into the tree point into the copy, UI events start empty.
    static class Cloner
    {
        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = Copy(src, null, map);
            root.transform.localPosition = position ?? src.transform.position;
            root.transform.localRotation = rotation ?? src.transform.rotation;
            foreach (KeyValuePair<object, object> pair in map.ToArray())
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, pair.Value, map);
                }
            }
            root.Wake();
            return (T)map[original];
        }

        static GameObject Copy(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(parent == null ? src.name + "(Clone)" : src.name);
            go.tag = src.tag;
            go.layer = src.layer;
            go.active = src.active;
            map[src] = go;
            map[src.rect] = go.rect;
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            go.rect.localPosition = src.rect.localPosition;
            go.rect.localRotation = src.rect.localRotation;
            go.rect.localScale = src.rect.localScale;
            go.rect.sizeDelta = src.rect.sizeDelta;
            foreach (Component c in src.components.Where(c => !(c is Transform)))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(n);
                map[c] = n;
            }
            foreach (Transform t in src.rect.children)
            {
                Copy(t.gameObject, go.transform, map);
            }
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                if (t == typeof(Component) || t == typeof(MonoBehaviour) || t == typeof(Transform))
                {
                    continue;
                }
                // In this stub all instance fields are copied, including private ones without
                // SerializeField and dictionaries, whereas Unity's Instantiate copies only
                // serialized fields, so the others keep their initial values.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v is Delegate || v.GetType().IsValueType)
            {
                return v;
            }
            if (map.TryGetValue(v, out object done))
            {
                return done;
            }
            Type type = v.GetType();
            if (v is Object)
            {
                return v;
            }
            if (v is UnityEvent)
            {
                return Activator.CreateInstance(type);
            }
            if (v is Array a)
            {
                Array copy = (Array)a.Clone();
                map[v] = copy;
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(a.GetValue(i), map), i);
                }
                return copy;
            }
            if (type.IsGenericType && (v is IList || v is IDictionary))
            {
                object copy = Activator.CreateInstance(type);
                map[v] = copy;
                if (v is IList list)
                {
                    foreach (object o in list)
                    {
                        ((IList)copy).Add(Remap(o, map));
                    }
                }
                else
                {
                    foreach (DictionaryEntry e in (IDictionary)v)
                    {
                        ((IDictionary)copy)[e.Key] = Remap(e.Value, map);
                    }
                }
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !type.FullName.StartsWith("System."))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                map[v] = copy;
                CopyFields(v, copy, map);
                return copy;
            }
            return v;
        }
    }
}
