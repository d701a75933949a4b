// Stand-in for the Unity engine's object model (the engine is served by no registry): objects,
// components, transforms and scripts, with the engine's rules that the game's scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        public static GameObject Instantiate(GameObject original)
        {
            bool wasBuilding = Engine.building;
            Engine.building = true;
            GameObject copy = Copy(original, null);
            Engine.building = wasBuilding;
            Engine.Awaken();
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name + (parent == null ? "(Clone)" : "")) { tag = original.tag };
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localEulerAngles = original.transform.localEulerAngles;
            copy.transform.localScale = original.transform.localScale;
            copy.SetActive(original.activeSelf);
            foreach (Component c in original.components.Where(c => !(c is Transform)))
                copy.Attach(c.Clone());
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, copy.transform);
            return copy;
        }

        public static void Destroy(Object obj, float t = 0) => Engine.Destroy(obj, t);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>Components of active objects only, in creation order.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Engine.Awaken();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            // As the Inspector leaves them: public strings empty, public arrays empty.
            foreach (var f in typeof(T).GetFields().Where(f => !f.IsStatic && f.GetValue(c) == null))
            {
                if (f.FieldType == typeof(string))
                    f.SetValue(c, "");
                else if (f.FieldType.IsArray)
                    f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
            }
            Attach(c);
            Engine.Awaken();
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// This stub also searches inactive children; Unity's GetComponentInChildren&lt;T&gt;()
        /// skips inactive objects unless includeInactive is true.
        /// </summary>
        public T GetComponentInChildren<T>() =>
            GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        /// <summary>Calls the method on every script of this object that has it, private ones too.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
                received |= Engine.Call(script, methodName, value);
            if (!received)
                Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>The first active object of that name.</summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        internal bool awoken;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual void OnAwake()
        {
        }

        internal virtual Component Clone()
        {
            var c = (Component)MemberwiseClone();
            c.awoken = false;
            return c;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get; private set; }
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Local position, rotation and scale are kept, so the world position changes; Unity's
        /// SetParent(p) keeps the world position by default.
        /// </summary>
        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        public bool IsChildOf(Transform other) => this == other || (parent != null && parent.IsChildOf(other));

        /// <summary>
        /// Only parent positions are added; Unity also applies the parents' rotation and scale.
        /// </summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal override void OnAwake() => Engine.Call(this, "Awake");

        internal override Component Clone()
        {
            var c = (MonoBehaviour)base.Clone();
            c.started = false;
            return c;
        }

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);

        public void Invoke(string methodName, float time) => Engine.Later(time, () =>
        {
            if (!destroyed)
                Engine.Call(this, methodName);
        });
    }
}
