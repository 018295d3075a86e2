// Stand-in for the engine's value types and static services that the game's scripts call: Vector2,
// Vector3, Rect, Color, Mathf, Random, Time (a fixed 1/30 s frame), Input (set by the player for a
// frame), Screen (640x1136 at 320 dpi), Debug (prints one line) and GUI.Button.
using System;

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

        public static Vector2 zero => new Vector2(0f, 0f);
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

        public static Vector3 zero => new Vector3(0f, 0f, 0f);

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public Vector3 normalized => magnitude > 1e-5f ? this * (1f / magnitude) : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1f, 1f, 1f);

        public static Color black => new Color(0f, 0f, 0f);

        public override string ToString() => FormattableString.Invariant($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})");
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;

        public static float Min(float a, float b) => Math.Min(a, b);

        public static float Max(float a, float b) => Math.Max(a, b);

        public static float Cos(float f) => (float)Math.Cos(f);

        public static float Sin(float f) => (float)Math.Sin(f);

        public static float Round(float f) => (float)Math.Round(f);
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        /// <summary>
        /// NextDouble never gives 1, while Unity's Random.value can return 1.
        /// </summary>
        public static float value => (float)generator.NextDouble();

        /// <summary>Like Unity's int Range, the maximum is excluded.</summary>
        public static int Range(int min, int max) => min < max ? generator.Next(min, max) : min;

        public static void InitState(int seed) => generator = new System.Random(seed);
    }

    public static class Time
    {
        public const float deltaTime = 1f / 30f;

        public static float time { get; internal set; }

        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        Escape,
    }

    public static class Input
    {
        internal static bool mouseDown;
        internal static System.Collections.Generic.HashSet<KeyCode> keys = new System.Collections.Generic.HashSet<KeyCode>();

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

        /// <summary>
        /// True only in the frame the player clicks, like GetMouseButtonDown; Unity's
        /// GetMouseButton stays true while the button is held.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseDown;

        /// <summary>A key the player presses is down for that one frame.</summary>
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        internal static void EndFrame()
        {
            mouseDown = false;
            keys.Clear();
        }
    }

    public enum ScreenOrientation
    {
        Portrait,
    }

    public static class Screen
    {
        public static int width => 640;

        public static int height => 1136;

        public static float dpi => 320f;

        public static ScreenOrientation orientation { get; set; }
    }

    public static class Debug
    {
        public static bool isDebugBuild => true;

        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class GUI
    {
        /// <summary>True in the OnGUI pass after the player pressed the button with this label.</summary>
        public static bool Button(Rect position, string text) => text == EngineHost.guiPress;
    }
}
