// Stand-in for the Unity engine's API (the engine can't be had here): scene objects, components,
// transforms and the frame that the host runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// True for any non-null reference, unlike Unity, where a destroyed object also tests
        /// false.
        /// </summary>
        public static implicit operator bool(Object o) => o != null;
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        readonly List<Component> components = new List<Component>();
        public string name;
        public string tag;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name) => all.FirstOrDefault(o => o.activeInHierarchy && o.name == name);

        public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T GetComponentInParent<T>() where T : Component => GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();

        internal IEnumerable<MonoBehaviour> behaviours => components.OfType<MonoBehaviour>();
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            // The setter stores the value as the local position even under a parent, unlike Unity,
            // which converts it into the parent's space; the rotation setter does the same.
            set => localPosition = value;
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = value;
        }

        public Vector3 up => rotation * new Vector3(0, 1, 0);

        public void Translate(Vector3 translation) => position += rotation * translation;

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }
    }

    public static class Engine
    {
        public static void NewScene() => GameObject.all.Clear();

        public static void Frame()
        {
            var behaviours = GameObject.all.Where(o => o.activeInHierarchy).SelectMany(o => o.behaviours).ToList();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in behaviours.Where(b => b.gameObject.activeInHierarchy))
            {
                Call(behaviour, "Update");
            }
            var circles = GameObject.all.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<CircleCollider2D>()).Where(c => c).ToList();
            foreach (var circle in circles)
            {
                foreach (var other in circles.Where(c => c != circle && Touch(c, circle)))
                {
                    foreach (var behaviour in circle.gameObject.behaviours)
                    {
                        // Any two active overlapping circles message each other every frame with
                        // no Rigidbody2D, unlike Unity, which sends collision messages only when a
                        // Rigidbody2D is involved.
                        Call(behaviour, "OnCollisionStay2D", new Collision2D { gameObject = other.gameObject });
                    }
                }
            }
            Input.pressed = false;
        }

        static bool Touch(CircleCollider2D a, CircleCollider2D b)
        {
            var d = a.transform.position - b.transform.position;
            return d.x * d.x + d.y * d.y < (a.radius + b.radius) * (a.radius + b.radius);
        }

        static void Call(MonoBehaviour behaviour, string name, params object[] arguments)
        {
            try
            {
                behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, arguments);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }
}
