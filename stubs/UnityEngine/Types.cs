// Stand-in for the Unity engine: values, the console, the application, sound, sprites and colliders.
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float k) => new Vector2(a.x * k, a.y * k);
        /// <summary>
        /// Unity prints a fixed number of decimals, but this drops trailing zeros, so (64, 64)
        /// prints as "(64, 64)".
        /// </summary>
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Vector2Int
    {
        public int x, y;
        public Vector2Int(int x, int y) { this.x = x; this.y = y; }
        public static Vector2Int up => new Vector2Int(0, 1);
        public static Vector2Int down => new Vector2Int(0, -1);
        public static Vector2Int right => new Vector2Int(1, 0);
        public static Vector2Int left => new Vector2Int(-1, 0);
        public static Vector2Int zero => new Vector2Int(0, 0);
        public static Vector2Int operator +(Vector2Int a, Vector2Int b) => new Vector2Int(a.x + b.x, a.y + b.y);
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) => Math.Max(min, Math.Min(max, value));
        public static int Max(int a, int b) => Math.Max(a, b);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        internal static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }

    public static class Application
    {
        /// <summary>./Assets of the working directory, as in the Unity editor.</summary>
        public static string dataPath => Path.Combine(Directory.GetCurrentDirectory(), "Assets");
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
        public static void Quit() => Engine.IsQuitting = true;
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Unity's JsonUtility fills only serializable fields, but System.Text.Json with these
        /// options also fills public settable properties.
        /// </summary>
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    public class AudioClip : Object { }

    /// <summary>The speaker's stand-in: Play writes the clip's name to the console.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool mute;
        public void Play() => Console.WriteLine("Sound: " + clip?.name);
    }

    /// <summary>A blank placeholder image: only its name.</summary>
    public class Sprite : Object { }

    public class Collider2D : Component { }

    public class BoxCollider2D : Collider2D { }
}
