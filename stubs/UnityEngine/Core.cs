// Stand-in for the Unity engine: time, input, screen, logging, camera, renderers, sound and the
// attributes the game uses.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static int frameCount;
        /// <summary>One frame is one physics step.</summary>
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
        public static float time => frameCount * 0.02f;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 1920 by 1080, unlike Unity, which reports the real window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit() => Engine.Quit();
    }

    public enum KeyCode
    {
        None, Space, Return, Escape, Tab, Backspace,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, LeftArrow, RightArrow
    }

    public static class Input
    {
        static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static Vector3 mouse, mouseDelta;
        static bool button, buttonDown, buttonUp;
        internal static float scrollDelta;

        internal static void Reset()
        {
            keys = new HashSet<KeyCode>();
            mouse = mouseDelta = Vector3.zero;
            button = buttonDown = buttonUp = false;
            scrollDelta = 0;
        }

        internal static void BeginFrame(HashSet<KeyCode> held, Vector3 mousePos, bool mouseHeld, float scroll)
        {
            keys = new HashSet<KeyCode>(held);
            mouseDelta = mousePos - mouse;
            mouse = mousePos;
            buttonDown = mouseHeld && !button;
            buttonUp = !mouseHeld && button;
            button = mouseHeld;
            scrollDelta = scroll;
        }

        internal static bool held => button;
        public static Vector3 mousePosition => mouse;
        public static bool anyKey => keys.Count > 0 || button;

        /// <summary>A key pressed by the host is held for one frame.</summary>
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        /// <summary>
        /// Only the left button (0) is tracked, so other buttons always give false here, unlike
        /// Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int b) => b == 0 && buttonDown;
        public static bool GetMouseButtonUp(int b) => b == 0 && buttonUp;
        public static bool GetButtonDown(string name) => name == "Fire1" && buttonDown;
        public static bool GetButtonUp(string name) => name == "Fire1" && buttonUp;

        public static float GetAxis(string name)
        {
            if (name == "Mouse X") return mouseDelta.x;
            if (name == "Mouse Y") return mouseDelta.y;
            return 0;
        }
    }

    public enum EventType { Repaint, ScrollWheel }

    public class Event
    {
        public static Event current { get; internal set; }
        public EventType type;
        public Vector2 delta;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.AllActive())
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && go.tag == "MainCamera") return cam;
                }
                return null;
            }
        }

        /// <summary>
        /// The ray ignores the screen point and always points forward from the camera, unlike
        /// Unity, where it passes through that point.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) => new Ray { origin = transform.position, direction = Vector3.forward };
    }

    public class Renderer : Behaviour
    {
        /// <summary>
        /// The bounds are centred at the origin and sized by the local scale alone, unlike Unity's
        /// world-space renderer bounds.
        /// </summary>
        public Bounds bounds => new Bounds { size = transform.localScale };
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts = true;
    }

    /// <summary>No sound device here: a played clip is only named in the log.</summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Debug.Log("(sound) " + (clip == null ? "none" : clip.name));
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The scenes named are no part of this code: a load is recorded for the host.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
    }
}
