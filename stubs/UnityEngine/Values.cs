// Stand-in for the Unity engine, not the engine: Vector3, Quaternion, Color and the static services (Time,
// Input, Random, Cursor, Application, SceneManager), with only the members that src/ and the example call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    /// <summary>A turn about y (yaw) after a tilt about x (pitch), in radians: all that LookAt makes.</summary>
    public struct Quaternion
    {
        float yaw, pitch;

        public static Quaternion identity => new Quaternion();

        public static Quaternion LookRotation(Vector3 forward) => new Quaternion
        {
            yaw = MathF.Atan2(forward.x, forward.z),
            pitch = MathF.Atan2(-forward.y, MathF.Sqrt(forward.x * forward.x + forward.z * forward.z))
        };

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            float y = v.y * MathF.Cos(q.pitch) - v.z * MathF.Sin(q.pitch);
            float z = v.y * MathF.Sin(q.pitch) + v.z * MathF.Cos(q.pitch);
            return new Vector3(v.x * MathF.Cos(q.yaw) + z * MathF.Sin(q.yaw), y, z * MathF.Cos(q.yaw) - v.x * MathF.Sin(q.yaw));
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            a = 1;
        }

        public static Color white => new Color(1, 1, 1);
        public override string ToString() => $"RGB({r:F2}, {g:F2}, {b:F2})";
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are dropped in this stub; Unity's attribute keeps them in its min and max
        /// fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    public static class Time
    {
        /// <summary>One fixed step: 50 frames a second.</summary>
        public static float deltaTime => 0.02f;
    }

    public enum KeyCode
    {
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Space, Return, Escape, LeftControl, UpArrow, DownArrow, LeftArrow, RightArrow, Mouse0
    }

    /// <summary>Driven by the example: the keys held, and those pressed this frame.</summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static bool anyKeyDown => down.Count > 0;
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// Any button name but Fire1 gives false here, while Unity throws for a button that is not
        /// set up.
        /// </summary>
        public static bool GetButtonDown(string buttonName) =>
            buttonName == "Fire1" && (down.Contains(KeyCode.Mouse0) || down.Contains(KeyCode.LeftControl));

        /// <summary>
        /// Gives -1, 0 or 1 at once, with any name but Horizontal read as the vertical keys; Unity
        /// smooths keyboard axes over time.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Horizontal"
            ? Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow)
            : Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow);

        static float Axis(KeyCode key, KeyCode arrow) => held.Contains(key) || held.Contains(arrow) ? 1 : 0;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible;
        public static CursorLockMode lockState;
    }

    public static class Application
    {
        public static bool hasQuit;
        public static void Quit() => hasQuit = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is cleared and built anew at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
    }
}
