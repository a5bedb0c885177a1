// Stand-in for the Unity engine's input, camera, screen, physics and platform members (the engine
// itself is not rebuilt): the state that Play sets each frame, read the way the scripts read it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { Backspace = 8, Escape = 27 }
    public enum TouchPhase { Began, Moved, Stationary, Ended }
    public enum DeviceType { Handheld, Desktop }
    public enum RuntimePlatform { WindowsPlayer = 2, Android = 11 }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static bool down, held, up;
        static readonly List<Touch> touches = new List<Touch>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Any button other than 0 reads false in this stub, unlike Unity, which also reports
        /// buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static int touchCount { get { return touches.Count; } }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touches.Count) throw new ArgumentException("Index out of bounds.");
            return touches[index];
        }

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

        /// <summary>For Play: the pointer goes down at a screen point for the next frame (a touch too on a phone).</summary>
        public static void Press(Vector3 screenPoint)
        {
            mousePosition = screenPoint;
            down = held = true;
            touches.Clear();
            if (SystemInfo.deviceType == DeviceType.Handheld) touches.Add(new Touch { position = screenPoint, phase = TouchPhase.Began });
        }

        /// <summary>For Play: the pointer comes up where it is, in the next frame.</summary>
        public static void Release()
        {
            if (!held) return;
            held = false;
            up = true;
            for (int i = 0; i < touches.Count; i++) touches[i] = new Touch { position = touches[i].position, phase = TouchPhase.Ended };
        }

        /// <summary>For Play: a key held down for the next frame.</summary>
        public static void Key(KeyCode key) { keys.Add(key); }

        internal static void EndFrame()
        {
            down = up = false;
            keys.Clear();
            touches.RemoveAll(t => t.phase == TouchPhase.Ended);
            for (int i = 0; i < touches.Count; i++) touches[i] = new Touch { position = touches[i].position, phase = TouchPhase.Stationary };
        }

        internal static void Clear()
        {
            down = held = up = false;
            touches.Clear();
            keys.Clear();
            mousePosition = new Vector3(0, 0, 0);
        }
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class SystemInfo
    {
        public static DeviceType deviceType = DeviceType.Desktop;
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
        public static string persistentDataPath;
        /// <summary>
        /// This stub only sets Host.QuitRequested; in Unity, Quit closes the running player.
        /// </summary>
        public static void Quit() { Host.QuitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Log.WriteLine(message); }
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                return Host.Active<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
            }
        }

        float Unit { get { return 2 * orthographicSize / Screen.height; } }

        /// <summary>Orthographic, from the camera's centre.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            // Uses only the camera's position, so a rotated camera maps as an unrotated one in
            // this stub, unlike Unity, which applies the whole transform.
            return new Vector3(c.x + (p.x - Screen.width / 2f) * Unit, c.y + (p.y - Screen.height / 2f) * Unit, c.z + p.z);
        }

        /// <summary>For Play: where a world point lies on the screen.</summary>
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) / Unit + Screen.width / 2f, (w.y - c.y) / Unit + Screen.height / 2f, w.z - c.z);
        }
    }

    public class Collider2D : Behaviour { }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        /// <summary>The world box: centre and half extents, scaled by the object's scale.</summary>
        internal void Box(out float cx, out float cy, out float hx, out float hy)
        {
            Vector3 p = transform.position, s = transform.lossyScale;
            cx = p.x + offset.x * s.x;
            cy = p.y + offset.y * s.y;
            hx = Math.Abs(size.x * s.x) / 2;
            hy = Math.Abs(size.y * s.y) / 2;
        }

        internal bool Overlaps(BoxCollider2D other)
        {
            Box(out float ax, out float ay, out float ahx, out float ahy);
            other.Box(out float bx, out float by, out float bhx, out float bhy);
            return Math.Abs(ax - bx) < ahx + bhx && Math.Abs(ay - by) < ahy + bhy;
        }

        internal bool Contains(Vector2 point)
        {
            Box(out float cx, out float cy, out float hx, out float hy);
            return Math.Abs(point.x - cx) <= hx && Math.Abs(point.y - cy) <= hy;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        /// <summary>Only the zero-length cast is called: the collider that contains the point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            // The direction is ignored in this stub, which returns the collider containing the
            // origin, unlike Unity, which casts the ray along the direction.
            return new RaycastHit2D { collider = Host.ColliderAt(origin) };
        }
    }
}
