// Stand-in for the game engine's object model (not the engine itself): objects with components,
// a parent/child transform tree, and behaviours whose life cycle the frame loop in Engine.cs runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped; in Unity it titles the field's group in the Inspector.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type Type;

        public RequireComponent(Type type)
        {
            Type = type;
        }
    }

    /// <summary>
    /// A destroyed object compares equal to null and is false, as in the engine.
    /// </summary>
    public class Object
    {
        public string name { get; set; }

        internal bool destroyed;

        public static implicit operator bool(Object o) => !IsGone(o);

        public static bool operator ==(Object a, Object b)
        {
            if (IsGone(a) || IsGone(b))
            {
                return IsGone(a) && IsGone(b);
            }

            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsGone(this);

        public override int GetHashCode() => base.GetHashCode();

        private static bool IsGone(Object o) => o is null || o.destroyed;

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object o)
        {
            Engine.QueueDestroy(o);
        }

        /// <summary>
        /// Does nothing in this stub; in Unity it keeps the object alive when another scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        /// <summary>
        /// Clones the object with its children and components; references into the original point
        /// at the clone's own parts.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var source = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var loading = Engine.Loading;
            Engine.Loading = true;
            var clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, (Component)pair.Value, map);
                }
            }
            clone.transform.SetParent(parent);
            Engine.Loading = loading;
            Engine.Refresh(clone);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            clone.activeSelf = source.activeSelf;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (var component in source.Components.Where(c => !(c is Transform)))
            {
                map[component] = clone.Attach((Component)Activator.CreateInstance(component.GetType(), true));
            }
            foreach (var child in source.transform.Children)
            {
                CloneTree(child.gameObject, map).transform.SetParent(clone.transform);
            }
            return clone;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
            {
                // Every instance field is copied, private ones without SerializeField too, and a
                // list is shared rather than copied; Unity's Instantiate copies only serialized
                // fields, deep-copying their lists, and leaves other fields at their initial
                // values.
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(from);
                    field.SetValue(to, value is Object o && map.TryGetValue(o, out var own) ? own : value);
                }
            }
        }
    }

    public class GameObject : Object
    {
        private readonly List<Component> _components = new List<Component>();

        /// <summary>
        /// Set while the components of an active object have been enabled.
        /// </summary>
        internal bool live;

        /// <summary>
        /// A prefab: kept out of the scene, only cloned.
        /// </summary>
        internal bool isAsset;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Engine.Register(this);
            Engine.Refresh(this);
            foreach (var type in components.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(type);
            }
        }

        public Transform transform { get; }

        public GameObject gameObject => this;

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal IReadOnlyList<Component> Components => _components;

        public void SetActive(bool value)
        {
            if (destroyed || activeSelf == value)
            {
                return;
            }

            activeSelf = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Components that the type requires are added first; on an active object the new one
        /// wakes at once.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!_components.Any(c => required.Type.IsInstanceOfType(c)))
                {
                    AddComponent(required.Type);
                }
            }

            var component = Attach((Component)Activator.CreateInstance(type, true));
            if (live && component is MonoBehaviour behaviour)
            {
                Engine.Enable(behaviour);
            }
            return component;
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            _components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.Register(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return _components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return _components.OfType<T>().ToArray();
        }

        /// <summary>
        /// Looks at this object whatever its state, then depth first at the active children.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            var own = GetComponent<T>();
            if (own != null)
            {
                return own;
            }

            foreach (var child in transform.Children.Where(c => c.gameObject.activeInHierarchy))
            {
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Transform : Component
    {
        private readonly List<Transform> _children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get; private set; }

        public int childCount => _children.Count;

        internal IReadOnlyList<Transform> Children => _children.ToList();

        public Transform GetChild(int index) => _children[index];

        /// <summary>
        /// Keeps the local position, rotation and scale, as a clone or a loaded object does.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            // Unity's one-argument SetParent keeps the world position, rotation and scale and
            // recomputes the local ones, so the object stays put; here the local values stay and
            // the object moves with its new parent.
            parent?._children.Remove(this);
            parent = newParent;
            newParent?._children.Add(this);
            Engine.Refresh(gameObject);
        }

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.rotation * Vector3.Scale(parent.lossyScale, localPosition) + parent.position;
            set
            {
                if (parent == null)
                {
                    localPosition = value;
                    return;
                }

                var scale = parent.lossyScale;
                var local = Quaternion.Inverse(parent.rotation) * (value - parent.position);
                localPosition = new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
            }
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        private static float Divide(float value, float scale) => scale == 0f ? 0f : value / scale;
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; }
        public Vector2 sizeDelta { get; set; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T { name = typeof(T).Name };
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class Coroutine
    {
        internal IEnumerator Routine;
        internal double ResumeAt;
        internal int StepFrame;
        internal bool Done;
    }

    /// <summary>
    /// A script on an object. Awake, OnEnable, Start, Update, LateUpdate, OnDisable and messages
    /// such as OnApplicationPause are found by name and called by the frame loop.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;
        internal bool enabledNow;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time);
        }

        public void CancelInvoke()
        {
            Engine.CancelInvokes(this);
        }

        /// <summary>
        /// Runs the routine to its first yield at once; on an inactive object nothing starts and
        /// null comes back, as the engine does.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Unity also logs an error when it refuses to start the routine; here the null comes
            // back silently.
            if (!gameObject.activeInHierarchy)
            {
                return null;
            }

            var coroutine = new Coroutine { Routine = routine };
            coroutines.Add(coroutine);
            Engine.Step(this, coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            if (coroutine != null)
            {
                coroutine.Done = true;
                coroutines.Remove(coroutine);
            }
        }

        /// <summary>
        /// Internal here, whereas Unity's StopAllCoroutines is public, so scripts cannot call it
        /// through this stub.
        /// </summary>
        internal void StopAllCoroutines()
        {
            foreach (var coroutine in coroutines)
            {
                coroutine.Done = true;
            }
            coroutines.Clear();
        }
    }
}
