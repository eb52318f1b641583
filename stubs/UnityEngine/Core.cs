// Stand-in for Unity engine services (Time, Application, Screen, Input, Debug, JsonUtility,
// attributes, assets such as Sprite, Material and Mesh, and small components such as Animator,
// AudioSource and CanvasGroup) so the game's scripts run without Unity. Not the real
// UnityEngine: only the members the scripts use. The host (EngineHost) drives the clock and input.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>The game clock: advanced only by the host, 1/30 s per frame.</summary>
    public static class Time
    {
        public static float time => (float)Engine.time;
        public static float deltaTime => (float)Engine.FrameTime;
        public static float fixedTime => (float)Engine.time;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        /// <summary>Asked before quitting; a handler returning false cancels the quit.</summary>
        public static event Func<bool> wantsToQuit;

        /// <summary>Asks wantsToQuit's handlers; when none refuses, OnApplicationQuit is sent and
        /// the host ends (EngineHost.HasQuit).</summary>
        public static void Quit() => Engine.RequestQuit();

        internal static bool AskWantsToQuit()
        {
            if (wantsToQuit == null) return true;
            foreach (Func<bool> handler in wantsToQuit.GetInvocationList())
            {
                try { if (!handler()) return false; }
                catch (Exception e) { Engine.LogException(e); }
            }
            return true;
        }

        internal static void Reset()
        {
            targetFrameRate = -1;
            wantsToQuit = null;
        }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;

        /// <summary>The modes a 1920x1200 display reports.</summary>
        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 960, height = 600, refreshRate = 60 },
            new Resolution { width = 1280, height = 800, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
            new Resolution { width = 1920, height = 1200, refreshRate = 60 },
        };

        public static void SetResolution(int w, int h, bool full)
        {
            width = w;
        }

        internal static void Reset() => SetResolution(1920, 1200, false);
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2,
    }

    /// <summary>Keys and mouse position as the host sets them (EngineHost). GetKeyDown is true in
    /// the frame a key went down, GetKeyUp in the frame it came up, GetKey while it is held.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(),
            up = new HashSet<KeyCode>(), releaseAfterFrame = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetKeyUp(KeyCode k) => up.Contains(k);

        internal static void Press(KeyCode k, bool oneFrame)
        {
            if (held.Add(k)) down.Add(k);
            if (oneFrame) releaseAfterFrame.Add(k);
        }

        internal static void Release(KeyCode k)
        {
            if (held.Remove(k)) up.Add(k);
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            foreach (var k in releaseAfterFrame) Release(k);
            releaseAfterFrame.Clear();
        }

        internal static void Reset()
        {
            held.Clear(); down.Clear(); up.Clear(); releaseAfterFrame.Clear();
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>The engine's console: standard error.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    /// <summary>Forwards to Newtonsoft.Json over public fields.</summary>
    public static class JsonUtility
    {
        static readonly Newtonsoft.Json.JsonSerializerSettings settings = new Newtonsoft.Json.JsonSerializerSettings
        {
            ContractResolver = new FieldsResolver(),
        };

        class FieldsResolver : Newtonsoft.Json.Serialization.DefaultContractResolver
        {
            protected override List<System.Reflection.MemberInfo> GetSerializableMembers(Type objectType) =>
                new List<System.Reflection.MemberInfo>(objectType.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public));
        }

        public static T FromJson<T>(string json) => Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json, settings);
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) => Newtonsoft.Json.JsonConvert.SerializeObject(obj,
            prettyPrint ? Newtonsoft.Json.Formatting.Indented : Newtonsoft.Json.Formatting.None, settings);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    /// <summary>An image asset; a blank one is named after the field (and index) it fills.</summary>
    public class Sprite : Object { }

    public class Material : Object
    {
        public Material() { }
        public Material(Material source) { name = source.name; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class Animator : Behaviour { }

    public class AudioSource : Behaviour
    {
        public void Play() { }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight,
    }
}
