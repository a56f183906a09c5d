/*
 * Stand-in of the Unity engine (not the engine): objects, game objects, components and
 * transforms with the Unity semantics that the game's scripts rely on. A destroyed object
 * compares equal to null and is false; scale does not enter the transform chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        #region Fields

        internal bool _destroyed;
        private string _name;

        #endregion

        #region Properties

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        #endregion

        #region Methods(Public)

        public static bool operator ==(Object a, Object b)
        {
            var aIsNull = ReferenceEquals(a, null) || a._destroyed;
            var bIsNull = ReferenceEquals(b, null) || b._destroyed;
            return aIsNull || bIsNull ? aIsNull && bIsNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null;
        }

        public override bool Equals(object other)
        {
            return this == other as Object;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var clone = ((GameObject)original).Clone(null);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float seconds)
        {
            Engine.ScheduleDestroy(obj, seconds);
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return GameObject.All.Where(g => g.activeInHierarchy).SelectMany(g => g.Components.OfType<T>()).ToArray();
        }

        #endregion
    }

    public class GameObject : Object
    {
        #region Fields

        internal static readonly List<GameObject> All = new List<GameObject>();
        internal readonly List<Component> Components = new List<Component>();
        private bool _activeSelf = true;

        #endregion

        #region Properties

        public string tag { get; set; }

        public Transform transform { get; private set; }

        public bool activeInHierarchy
        {
            get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        #endregion

        #region Methods(Public)

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            All.Add(this);
        }

        public void SetActive(bool value)
        {
            _activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            component.gameObject = this;
            Components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            return All.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return All.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }

        #endregion

        #region Methods(Private)

        internal GameObject Clone(Transform parent)
        {
            var clone = new GameObject(name) { tag = tag, _activeSelf = _activeSelf };
            clone.transform.parent = parent;
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localRotation = transform.localRotation;
            clone.transform.localScale = transform.localScale;
            foreach (var component in Components.Where(c => !(c is Transform)))
            {
                clone.Components.Add(component.CloneFor(clone));
            }

            foreach (var child in transform.Children.ToList())
            {
                child.gameObject.Clone(clone.transform);
            }

            return clone;
        }

        #endregion
    }

    public class Component : Object
    {
        #region Fields

        internal bool _awoken;
        internal bool _started;

        #endregion

        #region Properties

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

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }

        public Rigidbody rigidbody
        {
            get { return GetComponent<Rigidbody>(); }
        }

        #endregion

        #region Methods(Public)

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            var found = new List<T>();
            if (includeInactive || gameObject.activeInHierarchy)
            {
                found.AddRange(gameObject.Components.OfType<T>());
                foreach (var child in transform.Children)
                {
                    found.AddRange(child.GetComponentsInChildren<T>(includeInactive));
                }
            }

            return found.ToArray();
        }

        #endregion

        #region Methods(Private)

        internal Component CloneFor(GameObject owner)
        {
            var clone = (Component)MemberwiseClone();
            clone.gameObject = owner;
            clone._awoken = false;
            clone._started = false;
            return clone;
        }

        #endregion
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component
    {
        #region Fields

        internal readonly List<Transform> Children = new List<Transform>();
        private Transform _parent;
        private Quaternion _localRotation = Quaternion.identity;

        #endregion

        #region Properties

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        public Quaternion localRotation
        {
            get { return _localRotation; }
            set { _localRotation = value.Normalized(); }
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
            set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Transform parent
        {
            get { return _parent; }
            set
            {
                var worldPosition = position;
                var worldRotation = rotation;
                if (_parent != null)
                {
                    _parent.Children.Remove(this);
                }

                _parent = value;
                if (_parent != null)
                {
                    _parent.Children.Add(this);
                }

                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public int childCount
        {
            get { return Children.Count; }
        }

        #endregion

        #region Methods(Public)

        public Transform Find(string childName)
        {
            return Children.FirstOrDefault(c => c.name == childName);
        }

        public void LookAt(Transform target)
        {
            rotation = Quaternion.LookRotation(target.position - position);
        }

        #endregion
    }
}
