// Stand-in for the Unity engine's API: camera, raycast, 2D colliders, animator, input, time,
// screen and log.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Component
    {
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c);

        public Ray ScreenPointToRay(Vector3 position)
        {
            var offset = new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, 0) * (1 / 20f);
            return new Ray(transform.position + offset, new Vector3(0, 0, 1));
        }
    }

    public record struct Ray(Vector3 origin, Vector3 direction);

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        /// <summary>
        /// Returns the point where the ray meets the z = 0 plane, testing no colliders, unlike
        /// Unity, whose Physics.Raycast reports only collider hits.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            var distance = -ray.origin.z / ray.direction.z;
            hit = new RaycastHit { point = ray.origin + ray.direction * distance };
            return distance >= 0;
        }
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public class CircleCollider2D : Component
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed, unlike Unity's per-frame measured value.
        /// </summary>
        public static float deltaTime = 0.02f;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool pressed;

        public static bool GetMouseButtonDown(int button) => button == 0 && pressed;
    }

    public static class Screen
    {
        public static int width = 800;
        public static int height = 600;
    }
}
