// Stand-in for Unity's object model (Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour): only the members the scripts call, with the engine's behaviour they rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // 破棄されたオブジェクトは null と等しい
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || ((a is null || a.destroyed) && (b is null || b.destroyed));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj)
        {
            // Only a GameObject can be destroyed here, as a component throws at this cast, and it
            // is gone at once; Unity also destroys single components and waits until the end of
            // the frame.
            var gameObject = (GameObject)obj;
            foreach (Transform child in gameObject.transform) Destroy(child.gameObject);
            gameObject.transform.parent = null;
            gameObject.destroyed = true;
            gameObject.components.ForEach(c => c.destroyed = true);
            Engine.objects.Remove(gameObject);
        }

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).persistent = true;

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object =>
            Engine.objects.Where(o => includeInactive || o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = Copy(original);
            copy.name += "(Clone)";
            copy.transform.parent = parent;
            return copy;
        }

        // 階層と値を複製する（イベントは複製ごとに新しく、実行時のリスナーは引き継がない）
        static GameObject Copy(GameObject original)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                // The shallow copy shares lists and references to the original's own children with
                // the original, where Unity copies serialized lists and points such references at
                // the clone.
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                // The clone gets Awake at the next frame's Wake here, whereas Unity calls it
                // before Instantiate returns.
                if (clone is MonoBehaviour behaviour) behaviour.awoken = behaviour.started = false;
                foreach (FieldInfo field in clone.GetType().GetFields())
                    if (field.GetValue(clone) is UnityEventBase) field.SetValue(clone, Activator.CreateInstance(field.FieldType));
                copy.components.Add(clone);
            }
            foreach (Transform child in original.transform) Copy(child.gameObject).transform.parent = copy.transform;
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : Component => !activeInHierarchy ? null :
            GetComponent<T>() ?? transform.children.Select(t => t.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c is not null);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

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

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);

        public void StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null));
    }
}
