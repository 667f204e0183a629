// A plain stand-in for the Unity engine, which cannot run here: input, time, random numbers, logging
// and the device's capabilities. The host sets what the device holds before each frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { A, D, P, S, W }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public class Gyroscope
    {
        public bool enabled;
        public Quaternion attitude = Quaternion.identity;
    }

    public static class Input
    {
        // Set by the host: the finger, the mouse button, the pointer and the keys held now.
        public static bool touching, mouseHeld;
        public static Vector3 mousePosition;
        public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        public static readonly Gyroscope gyro = new Gyroscope();

        static Touch s_Touch;
        static bool s_WasTouching, s_MouseDown, s_WasMouseHeld;
        static KeyCode[] s_KeysDown = { }, s_KeysBefore = { };

        public static int touchCount { get; private set; }

        public static Touch GetTouch(int index) { return s_Touch; }
        public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
        public static bool GetMouseButton(int button) { return mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return s_MouseDown; }

        // A finger that was down last frame and is not now is seen once more, as Ended.
        internal static void NextFrame()
        {
            touchCount = touching || s_WasTouching ? 1 : 0;
            s_Touch.phase = !touching ? TouchPhase.Ended : s_WasTouching ? TouchPhase.Stationary : TouchPhase.Began;
            s_WasTouching = touching;
            s_MouseDown = mouseHeld && !s_WasMouseHeld;
            s_WasMouseHeld = mouseHeld;
            s_KeysDown = keysHeld.Except(s_KeysBefore).ToArray();
            s_KeysBefore = keysHeld.ToArray();
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        static readonly System.Random s_Generator = new System.Random(1);

        public static int Range(int min, int max) { return s_Generator.Next(min, max); }

        // Both ends can come up.
        public static float Range(float min, float max) { return min + (max - min) * s_Generator.Next(16777217) / 16777216f; }
    }

    public static class Debug
    {
        public static void Log(object message) { System.Console.WriteLine(message); }
    }

    public static class SystemInfo
    {
        public static bool supportsGyroscope;
    }
}
