// Stand-in for the Unity engine's maths, camera and physics (Vector2, Vector3, Quaternion, Mathf,
// Random, Camera, Ray, Physics, SphereCollider): a pinhole camera at the origin looking along +z,
// and rays against sphere colliders. Not Unity's code; only what the game's scripts and the player call.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static float Distance(Vector2 a, Vector2 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>Turns z degrees about z, then x about x, then y about y, as the engine does.</summary>
        public static Quaternion Euler(float x, float y, float z) => Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);

        private static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            double half = degrees * Math.PI / 360;
            float s = (float)Math.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        /// <summary>The angles that Euler takes to give this rotation, each from 0 to 360.</summary>
        public Vector3 eulerAngles => new Vector3(
            Degrees(Math.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
            Degrees(Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y))),
            Degrees(Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));

        private static float Degrees(double radians) => (float)((radians * 180 / Math.PI + 360) % 360);
    }

    public static class Mathf
    {
        public static float Ceil(float f) => (float)Math.Ceiling(f);
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>From min up to max, max left out.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public struct Ray
    {
        public Vector3 origin, direction;
    }

    public struct RaycastHit { }

    public class SphereCollider : Component
    {
        public float radius = 0.5f;
    }

    public class Camera : Behaviour
    {
        /// <summary>The scene's active camera.</summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault();

        /// <summary>The point that many units deep (the point's z) behind that screen point, for a 60° vertical field of view.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = (float)Math.Tan(Math.PI / 6) * position.z / (Screen.height / 2f);
            return new Vector3((position.x - Screen.width / 2f) * unitsPerPixel, (position.y - Screen.height / 2f) * unitsPerPixel, position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 point = ScreenToWorldPoint(new Vector3(position.x, position.y, 1));
            float length = (float)Math.Sqrt(point.x * point.x + point.y * point.y + 1);
            return new Ray { origin = Vector3.zero, direction = new Vector3(point.x / length, point.y / length, 1 / length) };
        }
    }

    public static class Physics
    {
        /// <summary>Whether the ray meets the sphere collider of an active object (radius times the object's x scale).</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            foreach (SphereCollider collider in Object.FindObjectsOfType<SphereCollider>())
            {
                Vector3 centre = collider.transform.position;
                float cx = centre.x - ray.origin.x, cy = centre.y - ray.origin.y, cz = centre.z - ray.origin.z;
                float along = cx * ray.direction.x + cy * ray.direction.y + cz * ray.direction.z;
                float radius = collider.radius * collider.transform.localScale.x;
                if (along >= 0 && cx * cx + cy * cy + cz * cz - along * along <= radius * radius)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
