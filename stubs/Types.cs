// Stand-in for Unity's value types, assets and services that the scripts touch (Vector3, Color,
// Sprite, AudioClip, AudioSource, Resources, Screen, Debug, Camera, ParticleSystem, Application,
// WWW). Plain replacements: nothing is drawn or played; sounds are written to the console.
using System;
using System.Collections.Generic;
using System.IO;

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

        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1, 1);
        public override string ToString() => $"RGBA({r:0.###}, {g:0.###}, {b:0.###}, {a:0.###})";
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log("PlayOneShot " + clip.name);
        }
    }

    public class ParticleSystem : Component
    {
        /// <summary>Nothing is drawn here.</summary>
        public void Play()
        {
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main;

        /// <summary>Screen and world units are the same here.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>The host's part: what the scene's asset bundle would hold under this path.</summary>
        public static void Register(string path, Object asset) => assets[path] = asset;

        /// <summary>Null for a missing asset, as in Unity.</summary>
        public static T Load<T>(string path) where T : Object =>
            assets.TryGetValue(path, out Object asset) ? asset as T : null;
    }

    public static class Screen
    {
        public static int width = 640;
        public static int height = 1136;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static string persistentDataPath =>
            Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.GetFullPath("save");
    }

    /// <summary>Reads a local file at once.</summary>
    public class WWW
    {
        public WWW(string url)
        {
            text = File.ReadAllText(url);
        }

        public bool isDone => true;
        public string text { get; }
    }
}
