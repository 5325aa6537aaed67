// Plain stand-in for the Unity engine: objects, components and the hierarchy, only as far as the
// game's scripts use them. Nothing is rendered; the host (Host) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        static bool IsNull(Object obj)
        {
            return ReferenceEquals(obj, null) || obj.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return !IsNull(obj);
        }

        public override bool Equals(object other)
        {
            // A destroyed object is not Equal to null here, although == says it is; Unity's Equals
            // uses the same destroyed-aware comparison as ==.
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Copies a GameObject (or a component's GameObject) with its children and components;
        /// references into the copied tree point at the copies. A null original throws, as in Unity.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            Host.deferAwake++;
            GameObject copy = CloneTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            Host.deferAwake--;
            Host.AwakeActive();
            return map[original];
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            // Every copy keeps its source's name, whereas Unity adds "(Clone)" to the name of the
            // top object it instantiates.
            GameObject copy = new GameObject(source.name);
            copy.active = source.activeSelf;
            copy.layer = source.layer;
            copy.tag = source.tag;
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localEulerAngles = source.transform.localEulerAngles;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components)
            {
                if (!(component is Transform))
                {
                    map[component] = copy.AddComponent(component.GetType());
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static void CopyFields(Object source, Object copy, Dictionary<Object, Object> map)
        {
            // The engine's own flags of a behaviour are not copied.
            for (Type type = source.GetType(); type != typeof(Component); type = type.BaseType)
            {
                if (type == typeof(MonoBehaviour))
                {
                    continue;
                }
                // Every instance field is copied, including private fields without
                // [SerializeField], whereas Unity's Instantiate copies only serialized fields and
                // leaves the rest at their initial values.
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(copy, Remap(field.GetValue(source), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object target;
            if (value is Object && map.TryGetValue((Object)value, out target))
            {
                return target;
            }
            // Only generic lists get a remapped copy. An array is not a generic type, so the copy
            // shares the same array and its references are not remapped, whereas Unity gives the
            // clone its own serialized array.
            if (value is IList && value.GetType().IsGenericType)
            {
                IList list = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                {
                    list.Add(Remap(item, map));
                }
                return list;
            }
            return value;
        }

        public static void DestroyImmediate(Object obj)
        {
            // A component passed here destroys its whole GameObject, whereas Unity's
            // DestroyImmediate on a component removes only that component. OnDisable is also not
            // sent before OnDestroy.
            GameObject go = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
            if (IsNull(go))
            {
                return;
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyImmediate(child.gameObject);
            }
            foreach (Component component in go.components)
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && behaviour.awoken)
                {
                    Host.Call(behaviour, "OnDestroy");
                }
                component.destroyed = true;
                Host.behaviours.Remove(behaviour);
            }
            go.destroyed = true;
            go.transform.parent = null;
            Host.objects.Remove(go);
        }

        /// <summary>
        /// The first component of that type on an object active in the scene.
        /// </summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Host.objects)
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component component in go.components)
                    {
                        if (type.IsInstanceOfType(component))
                        {
                            return component;
                        }
                    }
                }
            }
            return null;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component ? ((Component)target).gameObject : (GameObject)target;
            // The root of the hierarchy is marked, so passing a child keeps the whole tree; Unity
            // acts only on root objects and warns when given a child.
            go.transform.root.gameObject.kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool kept;

        public int layer;
        /// <summary>
        /// Any string is accepted as a tag, whereas Unity throws when a tag is set that its tag
        /// manager does not define.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            Transform trans = new Transform();
            trans.gameObject = this;
            components.Add(trans);
            Host.objects.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Activating wakes the behaviours below it that never woke.
        /// </summary>
        public void SetActive(bool value)
        {
            // Only the flag changes, so no OnEnable or OnDisable is sent, unlike Unity.
            active = value;
            if (value)
            {
                Host.AwakeActive();
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour && Host.objects.Contains(this))
            {
                Host.behaviours.Add((MonoBehaviour)component);
                Host.AwakeActive();
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Components of this object and its descendants that are active, as in Unity.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            if (activeInHierarchy)
            {
                Collect(found);
            }
            return found.ToArray();
        }

        internal List<GameObject> Tree()
        {
            List<GameObject> tree = new List<GameObject> { this };
            foreach (Transform child in transform.children)
            {
                tree.AddRange(child.gameObject.Tree());
            }
            return tree;
        }

        void Collect<T>(List<T> found)
        {
            foreach (Component component in components)
            {
                if (component is T)
                {
                    found.Add((T)(object)component);
                }
            }
            foreach (Transform child in transform.children)
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.Collect(found);
                }
            }
        }

        /// <summary>
        /// "name" finds any active object so named; "/a/b/c" walks from an active root.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Host.objects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (name.StartsWith("/"))
                {
                    if (go.transform.parent == null && name.Substring(1).Split('/')[0] == go.name)
                    {
                        int slash = name.IndexOf('/', 1);
                        Transform found = slash < 0 ? go.transform : go.transform.Find(name.Substring(slash + 1));
                        if (found != null && found.gameObject.activeInHierarchy)
                        {
                            return found.gameObject;
                        }
                    }
                }
                else if (go.name == name)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>
        /// Calls the method on each MonoBehaviour of this object, with value if it takes one.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components.ToArray())
            {
                MethodInfo method = component is MonoBehaviour ? Host.FindMethod(component.GetType(), methodName) : null;
                if (method != null)
                {
                    // A receiver that is missing is silently skipped, whereas Unity's SendMessage
                    // with its default options logs an error when no method is found.
                    method.Invoke(component, method.GetParameters().Length == 0 ? null : new object[] { value });
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field, so changing it sends no OnEnable or OnDisable, which Unity's
        /// enabled property does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add(new Host.Invocation { behaviour = this, method = methodName, time = Time.time + time });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.invokes.Add(new Host.Invocation { behaviour = this, method = methodName, time = Time.time + time, repeatRate = repeatRate });
        }
    }

    public enum Space
    {
        World
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        Vector3 _localEulerAngles;

        public Transform parent
        {
            get { return _parent; }
            set
            {
                // The world position stays, as in Unity.
                Vector3 world = position;
                if (_parent != null)
                {
                    _parent.children.Remove(this);
                }
                // Only the world position is restored; the local angles and scale stay as they
                // were, so world rotation and scale change with the new parent, whereas Unity
                // keeps those too.
                _parent = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                position = world;
            }
        }

        public Transform root
        {
            get { return _parent == null ? this : _parent.root; }
        }

        public Vector3 localEulerAngles
        {
            get { return _localEulerAngles; }
            set { _localEulerAngles = Quaternion.NormalizeEuler(value); }
        }

        Vector3 lossyScale
        {
            get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, localPosition); }
            set
            {
                if (_parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 local = Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
                Vector3 scale = _parent.lossyScale;
                localPosition = new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
            }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? Quaternion.Euler(_localEulerAngles) : _parent.rotation * Quaternion.Euler(_localEulerAngles); }
            set { _localEulerAngles = (_parent == null ? value : Quaternion.Inverse(_parent.rotation) * value).eulerAngles; }
        }

        /// <summary>
        /// Read back in [0, 360).
        /// </summary>
        public Vector3 eulerAngles
        {
            get { return _parent == null ? _localEulerAngles : rotation.eulerAngles; }
            set
            {
                if (_parent == null)
                {
                    localEulerAngles = value;
                }
                else
                {
                    rotation = Quaternion.Euler(value);
                }
            }
        }

        internal Vector3 WorldScale
        {
            get { return lossyScale; }
        }

        /// <summary>
        /// A relative path through the children, inactive ones too.
        /// </summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.children.Find(child => child.name == part);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += translation;
        }

        /// <summary>
        /// Rotates in local space.
        /// </summary>
        public void Rotate(Vector3 eulers)
        {
            localEulerAngles = (Quaternion.Euler(_localEulerAngles) * Quaternion.Euler(eulers)).eulerAngles;
        }
    }
}
