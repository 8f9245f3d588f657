// Stand-in for the Unity engine's static services: Time, Input, Screen, Application, Debug,
// Resources, LayerMask, Event and the immediate-mode GUI. The host sets what they read
// (see Host) and reads what they record.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public enum KeyCode { Escape, W, A, S, D, Q, E }

    public static class Input
    {
        static string Name(KeyCode k) => k.ToString().ToLowerInvariant();
        public static bool GetKey(string name) => Host.Held.Contains(name);
        public static bool GetKeyDown(string name) => Host.down.Contains(name);
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(Name(key));
        public static bool GetKeyUp(string name) => Host.up.Contains(name);
        public static bool GetKeyUp(KeyCode key) => GetKeyUp(Name(key));
        /// <summary>
        /// Gives -1, 0 or 1 at once from held keys, unlike Unity's keyboard axes, which ramp with
        /// sensitivity and gravity.
        /// </summary>
        public static float GetAxis(string axis)
        {
            string[] keys = axis == "Horizontal" ? new[] { "a", "left", "d", "right" } : new[] { "s", "down", "w", "up" };
            return (GetKey(keys[2]) || GetKey(keys[3]) ? 1 : 0) - (GetKey(keys[0]) || GetKey(keys[1]) ? 1 : 0);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes that no window changes, unlike Unity, where they follow the current screen
        /// or window.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Application
    {
        public static void LoadLevel(string name) => Host.LevelToLoad = name;
        public static void Quit() => Host.QuitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Log?.WriteLine(message);
    }

    public static class Resources
    {
        public static Object Load(string path) => Host.Assets.TryGetValue(path, out var a) ? a : null;
        public static Object Load(string path, Type type) => type.IsInstanceOfType(Load(path)) ? Load(path) : null;
        public static Object[] LoadAll(string path, Type type) =>
            Host.Assets.Where(a => a.Key.StartsWith(path + "/") && type.IsInstanceOfType(a.Value))
                .OrderBy(a => a.Key, StringComparer.Ordinal).Select(a => a.Value).ToArray();
    }

    public static class LayerMask
    {
        public static int NameToLayer(string name) => Host.Layers.TryGetValue(name, out int l) ? l : -1;
    }

    public class Event
    {
        public static Event current = new Event();
        public Vector2 mousePosition;
    }

    public class GUIStyle
    {
        public RectOffset padding = new RectOffset();
        public int fontSize;
        public Vector2 contentOffset;
    }

    public static class GUI
    {
        public static int depth;
        public static void Box(Rect r, string text, GUIStyle style) => Host.Drawn.Add(("box", r, text));
        public static void Label(Rect r, string text, GUIStyle style) => Host.Drawn.Add(("label", r, text));
        public static void DrawTexture(Rect r, Texture texture) => Host.Drawn.Add(("texture", r, texture ? texture.name : "(none)"));
        public static bool Button(Rect r, string text, GUIStyle style)
        {
            Host.Drawn.Add(("button", r, text));
            return Host.Click && r.Contains(Host.Mouse);
        }
    }
}
