// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Transform):
// only the members the game's scripts use; Engine.cs runs their lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj, float t = 0) => Engine.Destroy(obj, t);
        /// <summary>
        /// A Component argument throws an InvalidCastException here, whereas Unity keeps that
        /// component's GameObject across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj) => ((GameObject)obj).keep = true;
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = Engine.Clone(original as GameObject ?? ((Component)(Object)original).gameObject, out var map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.WakeAll(Engine.Tree(copy, false));
            return (T)map[original];
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep, asset;
        public bool activeSelf { get; private set; } = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            // Of the listed types, only RectTransform is used, to choose the transform kind, and
            // the rest are not added. Unity's constructor adds every listed component.
            Add(Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform());
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public Component AddComponent(Type t)
        {
            Component c = Add((Component)Activator.CreateInstance(t, true));
            if (c is MonoBehaviour mb) Engine.Wake(mb);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => (T)(object)components.Find(c => c is T && !c.destroyed);

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
        }

        // Calls the method on every script of this object; it reaches no inactive object.
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Engine.Message(mb, methodName, value, value != null);
        }

        public static GameObject Find(string name) => Engine.objects.Find(g => g.name == name && g.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName, null, false), methodName);
        public void StopCoroutine(string methodName) => coroutines.RemoveAll(c => c.methodName == methodName);
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentTransform; set => SetParent(value); }

        public void SetParent(Transform newParent)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = p;
            rotation = r;
        }

        public Vector3 position
        {
            // Parent scale is not applied to position in this stub, unlike Unity, where a parent's
            // localScale stretches the child's world offset.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
