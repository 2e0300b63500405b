// Stand-in for the Unity engine: objects, components and scripts, with Unity's rule that a
// destroyed object compares equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool isDestroyed;

        public static void Destroy(Object obj) => Engine.Destroy(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            Transform root = ((target as Component)?.gameObject ?? (GameObject)target).transform;
            while (root.parent != null) root = root.parent;
            root.gameObject.keepOnLoad = true;
        }

        static bool IsNull(Object obj) => ReferenceEquals(obj, null) || obj.isDestroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object obj) => !IsNull(obj);
        public override bool Equals(object other) => other is Object obj ? this == obj : other == null && isDestroyed;
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            // Every GameObject here gets a RectTransform, where Unity gives a plain Transform
            // outside UI. It is kept out of components, so GetComponent<Transform>() gives null
            // here, unlike Unity.
            transform = new RectTransform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => !isDestroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Engine.Refresh(this);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }

        public void SetParent(Transform parent)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }

    /// <summary>Scripts: their message methods (Awake, OnEnable, Start, Update, OnDisable, OnDestroy,
    /// OnTriggerEnter2D) are found by name and called by the frame loop in Engine.</summary>
    public class MonoBehaviour : Component
    {
        internal bool awoken, started, isEnabled;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        public void StopAllCoroutines() => Engine.StopCoroutines(this);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeAt;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class Header : Attribute
    {
        /// <summary>
        /// The text is dropped here; Unity's header attribute keeps it for the inspector.
        /// </summary>
        public Header(string header) { }
    }
}
