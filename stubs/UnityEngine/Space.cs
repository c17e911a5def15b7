// A plain stand-in for the Unity engine, not the engine itself: vectors, rotations, the camera and
// ray casts against box colliders. No rendering and no other physics.
using System;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public record struct Vector2(float x, float y)
    {
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public override string ToString() => $"({x:0.00}, {y:0.00})";
    }

    public record struct Vector3(float x, float y, float z)
    {
        /// <summary>
        /// Any index but 0 or 1 gives z in this stub, whereas Unity's Vector3 indexer throws
        /// outside 0 to 2.
        /// </summary>
        public float this[int index] => index == 0 ? x : index == 1 ? y : z;
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
    }

    /// <summary>
    /// == compares the four fields exactly here, whereas Unity's Quaternion == allows a small
    /// tolerance on the dot product.
    /// </summary>
    public record struct Quaternion(float x, float y, float z, float w)
    {
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // Rotates around z, then x, then y, in degrees.
        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);
        public static Quaternion Euler(float x, float y, float z) => Axis(new Vector3(0, 1, 0), y) * Axis(new Vector3(1, 0, 0), x) * Axis(new Vector3(0, 0, 1), z);

        static Quaternion Axis(Vector3 axis, float degrees)
        {
            float s = MathF.Sin(degrees * MathF.PI / 360);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(degrees * MathF.PI / 360));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public record struct Ray(Vector3 origin, Vector3 direction);

    public struct RaycastHit
    {
        public Vector3 point;
        public Transform transform;
    }

    public class BoxCollider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public static class Physics
    {
        // The nearest active BoxCollider that the ray meets.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (BoxCollider box in SceneManager.Live<BoxCollider>())
            {
                float enter = Enter(ray, box);
                if (enter >= 0 && enter < nearest)
                {
                    nearest = enter;
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * enter, transform = box.transform };
                }
            }
            return nearest < float.MaxValue;
        }

        // The distance along the ray to the box, by its slabs on each axis; -1 when it misses.
        static float Enter(Ray ray, BoxCollider box)
        {
            // The box stays axis-aligned around the transform's position, ignoring its rotation
            // and scale, unlike Unity's BoxCollider.
            Vector3 min = box.transform.position - box.size * 0.5f, max = box.transform.position + box.size * 0.5f;
            // Because near starts at 0, a ray starting inside a box hits it at its own origin
            // here, whereas Unity's Raycast does not detect colliders that contain the origin.
            float near = 0, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (ray.direction[i] == 0)
                {
                    if (ray.origin[i] < min[i] || ray.origin[i] > max[i])
                        return -1;
                    continue;
                }
                float a = (min[i] - ray.origin[i]) / ray.direction[i], b = (max[i] - ray.origin[i]) / ray.direction[i];
                near = MathF.Max(near, MathF.Min(a, b));
                far = MathF.Min(far, MathF.Max(a, b));
            }
            return near <= far ? near : -1;
        }
    }

    public class Camera : Component
    {
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        // Looks straight down: the screen's x and y lie over the world's x and z.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 p = transform.position;
            return new Ray(new Vector3(p.x + pos.x, p.y, p.z + pos.y), new Vector3(0, -1, 0));
        }
    }
}
