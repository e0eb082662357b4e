// Stand-in for the Unity engine's scene objects (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform): a scene of named objects with components, found and
// messaged as the engine does. Not Unity's code; only what the game's scripts and the player call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public override string ToString() => name + " (" + GetType().FullName + ")";

        /// <summary>Copies the object with copies of its components, named "NAME(Clone)", into the scene.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            GameObject source = original as GameObject;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.SetActive(source.activeSelf);
            copy.transform.localScale = source.transform.localScale;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.parent = parent;
            foreach (Component component in source.components)
            {
                copy.components.Add(component.CopyFor(copy));
            }
            return copy as T;
        }

        /// <summary>Takes a GameObject, with its children, out of the scene.</summary>
        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go == null)
            {
                return;
            }
            go.transform.parent = null;
            go.RemoveFromScene();
        }

        /// <summary>Components of active objects in the scene.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Host.scene.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;
        internal bool inScene;

        public Transform transform { get; }

        public GameObject(string name) : this(name, true) { }

        /// <summary>An object outside the scene, such as a prefab in an asset bundle.</summary>
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            if (inScene)
            {
                this.inScene = true;
                Host.scene.Add(this);
            }
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => active = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>The active object of the scene with that name, or null.</summary>
        public static GameObject Find(string name) => Host.scene.FirstOrDefault(go => go.name == name && go.activeInHierarchy);

        /// <summary>Calls the method on every behaviour of the object, the argument converted to its parameter's type.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                received |= Host.Send(behaviour, methodName, value, out _);
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal void RemoveFromScene()
        {
            inScene = false;
            Host.scene.Remove(this);
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.RemoveFromScene();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component CopyFor(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal override Component CopyFor(GameObject owner)
        {
            MonoBehaviour copy = (MonoBehaviour)base.CopyFor(owner);
            copy.awoken = copy.started = false;
            return copy;
        }

        /// <summary>Calls the method, private ones included, after that many seconds of game time.</summary>
        public void Invoke(string methodName, float time) => Host.invokes.Add(new Host.Pending(this, methodName, Host.now + time));

        public void CancelInvoke() => Host.invokes.RemoveAll(pending => pending.behaviour == this);
    }

    public sealed class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>The direct child with that name, active or not, or null.</summary>
        public Transform Find(string childName) => children.FirstOrDefault(child => child.name == childName);

        public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);

        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));
    }
}
