// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, MonoBehaviour, Transform, SerializeField.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Base of everything the engine holds. A destroyed object compares equal to null, as in Unity.</summary>
    public class Object
    {
        // Scene objects (game objects and components) alive now, for FindObjectsOfType.
        private static readonly List<Object> SceneObjects = new List<Object>();

        private bool destroyed;

        private string objectName = "";

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        internal bool IsDestroyed => destroyed;

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var copy = (T)original.CloneObject();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        {
            var copy = Instantiate(original);
            var transform = copy is GameObject gameObject ? gameObject.transform : (copy as Component)?.transform;
            transform?.SetParent(parent, instantiateInWorldSpace);
            return copy;
        }

        /// <summary>Destroys the object at once (Unity waits for the end of the frame).</summary>
        public static void Destroy(Object obj) => DestroyImmediate(obj);

        /// <summary>
        /// A Transform passed here alone is still marked destroyed, and it stays in its game
        /// object's list. Unity refuses to destroy a Transform by itself and logs an error.
        /// </summary>
        public static void DestroyImmediate(Object obj)
        {
            if (obj == null) return;
            obj.OnDestroying();
            obj.destroyed = true;
            SceneObjects.RemoveAll(item => ReferenceEquals(item, obj));
            Coroutines.Prune();
        }

        public static T[] FindObjectsOfType<T>() where T : Object =>
            SceneObjects.OfType<T>().Where(item => item.IsActiveInScene()).ToArray();

        internal static void Register(Object obj) => SceneObjects.Add(obj);

        internal virtual bool IsActiveInScene() => true;

        /// <summary>Copy made by Instantiate.</summary>
        internal virtual Object CloneObject() => (Object)MemberwiseClone();

        internal virtual void OnDestroying()
        {
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null) || x.destroyed;
            bool yNull = ReferenceEquals(y, null) || y.destroyed;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        /// <summary>True while the object exists, as in Unity.</summary>
        public static implicit operator bool(Object exists) => exists != null;

        public override bool Equals(object other) => other is Object obj ? this == obj : other == null && destroyed;

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => $"{name} ({GetType().FullName})";
    }

    /// <summary>A scene object holding components; it always has a Transform.</summary>
    public sealed class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Register(this);
            Register(transform);
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (!value) Coroutines.Prune();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            // Here the component is only created, attached and registered; no Awake or OnEnable is
            // called. Unity calls Awake at once when the game object is active, and OnEnable when
            // the component is also enabled.
            var component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            Register(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>The first active game object of that name in the scene, or null.</summary>
        public static GameObject Find(string name) => FindObjectsOfType<GameObject>().FirstOrDefault(item => item.name == name);

        internal override bool IsActiveInScene() => activeInHierarchy;

        private void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        internal void Detach(Component component) => components.Remove(component);

        internal override Object CloneObject()
        {
            var copy = new GameObject(name) { activeSelf = activeSelf };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            foreach (var component in components.Where(item => !(item is Transform)))
            {
                var clone = (Component)component.CloneObject();
                copy.Attach(clone);
                Register(clone);
            }

            foreach (Transform child in transform)
            {
                var childCopy = (GameObject)child.gameObject.CloneObject();
                childCopy.transform.SetParent(copy.transform, false);
            }

            return copy;
        }

        internal override void OnDestroying()
        {
            foreach (Transform child in transform.Cast<Transform>().ToList())
            {
                DestroyImmediate(child.gameObject);
            }

            transform.SetParent(null, true);
            foreach (var component in components.ToList())
            {
                DestroyImmediate(component);
            }
        }
    }

    /// <summary>A part of a game object.</summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject?.transform;

        /// <summary>The game object's name, as in Unity.</summary>
        public override string name
        {
            get => gameObject != null ? gameObject.name : base.name;
            set
            {
                if (gameObject != null) gameObject.name = value;
                else base.name = value;
            }
        }

        public T GetComponent<T>() => gameObject != null ? gameObject.GetComponent<T>() : default;

        internal override bool IsActiveInScene() => gameObject == null || gameObject.activeInHierarchy;

        internal override void OnDestroying()
        {
            if (gameObject != null && !gameObject.IsDestroyed && !(this is Transform)) gameObject.Detach(this);
        }

        internal override Object CloneObject()
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = null;
            return copy;
        }
    }

    /// <summary>Base of the scripts. The host calls their messages (Awake, OnEnable, Start); coroutines run in <see cref="Coroutines"/>.</summary>
    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (gameObject != null && !gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }

            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(routine);
    }

    /// <summary>Position in the tree of game objects; enumerating it gives the children.</summary>
    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> children = new List<Transform>();

        internal Transform()
        {
        }

        public Transform parent { get; private set; }

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        /// <summary>Turns the object by Euler angles in degrees, about its own axes.</summary>
        public void Rotate(Vector3 eulers) => localRotation *= Quaternion.Euler(eulers.x, eulers.y, eulers.z);

        /// <summary>
        /// worldPositionStays is ignored here: local position and rotation stay as they are. Unity,
        /// when it is true, changes them so that the world position and rotation stay the same.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    /// <summary>Marks a private field as set from the Unity editor.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
