// Stand-in for the Unity engine's built-in components and assets (UnityEngine.Camera, Physics2D,
// BoxCollider2D, Canvas, CanvasGroup, CanvasRenderer, Material, Sprite, AudioClip, AudioSource) and
// for its Java bridge (AndroidJavaClass, AndroidJavaObject), which answers the Android calls that the
// game makes as Android does, from this machine's environment and file system.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Component
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
        // The screen is the world: a point comes back unchanged.
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public sealed class BoxCollider2D : Component
    {
        public Vector2 size { get; set; } = Vector2.one;

        /// <summary>
        /// Only the transform's position, scale and size are used here, so the box is never rotated
        /// or offset. Unity's BoxCollider2D also applies its offset and the object's rotation.
        /// </summary>
        internal bool Contains(Vector2 point)
        {
            Vector3 centre = transform.position, half = Vector3.Scale(transform.lossyScale, size) * 0.5f;
            return Math.Abs(point.x - centre.x) <= half.x && Math.Abs(point.y - centre.y) <= half.y;
        }
    }

    public struct RaycastHit2D
    {
        public BoxCollider2D collider { get; internal set; }
        public Transform transform => collider?.transform;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    /// <summary>
    /// Raycast ignores direction and distance, and only BoxCollider2D can be hit. In Unity the ray
    /// runs along direction for that distance, hits any 2D collider and returns the nearest one.
    /// </summary>
    public static class Physics2D
    {
        // Hits the first active box collider under the origin.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) =>
            new RaycastHit2D { collider = Object.FindObjectsOfType<BoxCollider2D>().FirstOrDefault(b => b.Contains(origin)) };
    }

    public enum RenderMode { ScreenSpaceOverlay }

    public sealed class Canvas : Component
    {
        public RenderMode renderMode { get; set; }
    }

    public sealed class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1f;
        public bool blocksRaycasts { get; set; } = true;
    }

    public sealed class CanvasRenderer : Component { }

    public sealed class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void SetFloat(string name, float value) => values[name] = value;
        public float GetFloat(string name) => values.TryGetValue(name, out object v) ? (float)v : 0f;
        public void SetVector(string name, Vector4 value) => values[name] = value;
        public Vector4 GetVector(string name) => values.TryGetValue(name, out object v) ? (Vector4)v : default;
    }

    public sealed class Sprite : Object { }

    public sealed class AudioClip : Object { }

    public sealed class AudioSource : Component
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }

        // Nothing is heard: it prints what it plays.
        public void Play() => Console.WriteLine($"[AudioSource] play {clip?.name} volume {volume} pitch {pitch} loop {loop}");
    }

    public class AndroidJavaObject
    {
        readonly string className;
        readonly object[] args;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            this.args = args;
        }

        /// <summary>
        /// methodArgs are ignored and Call and CallStatic act alike. Only the four names in Invoke
        /// are answered and any other throws, while Unity passes every call to the Java VM.
        /// </summary>
        public T Call<T>(string methodName, params object[] methodArgs) => (T)Invoke(className + "." + methodName);
        public T CallStatic<T>(string methodName, params object[] methodArgs) => (T)Invoke(className + "." + methodName);

        object Invoke(string method)
        {
            switch (method)
            {
                case "android.os.Environment.getRootDirectory":
                    return new AndroidJavaObject("java.io.File", Environment.GetEnvironmentVariable("ANDROID_ROOT") ?? "/system");
                case "android.os.Environment.getDataDirectory":
                    return new AndroidJavaObject("java.io.File", Environment.GetEnvironmentVariable("ANDROID_DATA") ?? "/data");
                case "java.io.File.getAbsolutePath":
                    return Path.GetFullPath((string)args[0]);
                case "android.os.StatFs.getAvailableBytes":
                    return new DriveInfo((string)args[0]).AvailableFreeSpace;
                default:
                    throw new InvalidOperationException("java.lang.NoSuchMethodError: " + method);
            }
        }
    }

    public sealed class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
