// Stand-in for the Unity engine's vectors, camera, physics and assets, written from what src/ and the start
// call. The camera looks straight at the screen: a ray starts at a screen point, and a Collider is a rectangle
// on the screen in pixels. Sprites and clips are named objects; an AudioSource makes no sound but records what
// it played.
using System;
using System.Collections.Generic;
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

        public void Normalize()
        {
            var m = (float)Math.Sqrt(x * x + y * y);
            (x, y) = m > 1e-5f ? (x / m, y / m) : (0, 0);
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);

        public static float Distance(Vector3 a, Vector3 b) =>
            (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    /// <summary>A rectangle on the screen, in pixels, around center.</summary>
    public class Collider : Component
    {
        public Vector3 center, size;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectOfType<Camera>();

        public Ray ScreenPointToRay(Vector3 position) => new Ray(position, new Vector3(0, 0, 1));
    }

    public static class Physics
    {
        /// <summary>Hits the first active Collider whose rectangle holds the ray's screen point.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = new RaycastHit
            {
                collider = Object.FindObjectsOfType<Collider>().FirstOrDefault(c =>
                    Math.Abs(ray.origin.x - c.center.x) <= c.size.x / 2 && Math.Abs(ray.origin.y - c.center.y) <= c.size.y / 2)
            };
            return hitInfo.collider;
        }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>The clips played, in order; the start empties the list when it shows it.</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }

    /// <summary>Holds a Graphic's alpha, which reaches the target of a fade over its time on the simulated clock.</summary>
    public class CanvasRenderer : Component
    {
        float from = 1, to = 1, start, duration;

        public float GetAlpha() => duration > 0 ? from + (to - from) * Math.Min(1, (Time.time - start) / duration) : to;

        public void SetAlpha(float alpha)
        {
            from = to = alpha;
            duration = 0;
        }

        internal void Fade(float alpha, float time)
        {
            (from, to, start, duration) = (GetAlpha(), alpha, Time.time, time);
        }
    }
}
