// Stand-in for the rest of the Unity engine that the scripts call: Color, Random, WaitForSeconds,
// the inspector attributes, Debug, Camera, PlayerPrefs (kept in a text file), and the devices:
// AudioClip is a blank placeholder, AudioSource and Handheld write one line for what would sound or vibrate.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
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

        public static Color black => new Color(0, 0, 0, 1);
        public static Color white => new Color(1, 1, 1, 1);
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
    }

    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, string> values;

        // PLAYER_PREFS の指すファイル（なければ作業ディレクトリの PlayerPrefs.txt）に「キー<TAB>値」で保存
        static Dictionary<string, string> Values
        {
            get
            {
                string wanted = Environment.GetEnvironmentVariable("PLAYER_PREFS") ?? "PlayerPrefs.txt";
                if (wanted != path)
                {
                    path = wanted;
                    values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        /// <summary>
        /// Ints and strings share one string table here, so GetInt parses whatever is stored under
        /// the key and throws on a non-number, where Unity keeps the types apart and gives the
        /// default.
        /// </summary>
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString();
        public static void SetString(string key, string value) => Values[key] = value;
        /// <summary>
        /// Values reach the file only through Save here; Unity also writes them when the
        /// application quits.
        /// </summary>
        public static void Save() => File.WriteAllLines(path, Values.Select(p => p.Key + "\t" + p.Value));
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public AudioClip clip;

        public void Play() => Console.WriteLine($"AudioSource: plays {clip?.name} at volume {volume}");
        public void PlayOneShot(AudioClip clip, float volumeScale) => Console.WriteLine($"AudioSource: plays {clip.name} once at volume {volumeScale}");
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("Handheld: the device vibrates");
    }
}
