// Stand-in for the Unity engine: assets read from the Resources folder beside the program, and the
// engine's static helpers. Devices (sound, animation, the browser) only log what they were asked.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        private static string Folder(string path) => Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));

        private static TextAsset Read(string file) =>
            new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) };

        public static T Load<T>(string path) where T : Object
        {
            string folder = Folder(path);
            // Takes the first file of that name with any extension and always reads it as a
            // TextAsset; Unity matches assets by type.
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : Read(file) as T;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            return Directory.Exists(folder) ? Directory.GetFiles(folder).OrderBy(f => f).Select(Read).OfType<T>().ToArray() : new T[0];
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        /// <summary>Raised by Quit; the host ends on it.</summary>
        public static event Action quitting;
        /// <summary>
        /// Only logs; Unity opens the URL in the browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            quitting?.Invoke();
        }
    }

    public class AudioClip : Object { }

    public class AudioListener : Component { }

    public class AudioSource : Component
    {
        public float pitch { get; set; } = 1f;
        /// <summary>
        /// Only logs the clip and pitch; Unity plays the sound.
        /// </summary>
        public void PlayOneShot(AudioClip clip) => Debug.Log($"AudioSource on {name}: PlayOneShot {clip.name}, pitch {pitch:0.00}");
    }

    public class Animator : Component
    {
        public void SetTrigger(string name) => Debug.Log($"Animator on {this.name}: SetTrigger {name}");
    }
}
