// Stand-in for Unity's host services that this game's scripts call: time, input, screen, camera,
// resources (prefabs the host registers, blank placeholder sprites and clips), PlayerPrefs kept in
// a file, and the console, vibration and sound output, which print lines. It is not Unity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        /// <summary>Set by the host while the mouse button (or a finger) is down.</summary>
        public static bool mouseHeld;

        /// <summary>
        /// Only button 0 ever reads as pressed in this stub, while Unity also reports the right and
        /// middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
    }

    public static class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("[vibrate]");
    }

    /// <summary>An orthographic camera looking down the z axis.</summary>
    public class Camera : Component
    {
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            return new Vector3(cam.x + (2 * position.x - 1) * orthographicSize * Screen.width / Screen.height,
                cam.y + (2 * position.y - 1) * orthographicSize, cam.z + position.z);
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>Keeps a prefab under a resource path; it leaves the scene.</summary>
        public static void Register(string path, GameObject prefab)
        {
            Engine.Leave(prefab);
            prefabs[path] = prefab;
        }

        /// <summary>A registered prefab, or for any other asset a blank one named after the path.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject))
                return prefabs.TryGetValue(path, out GameObject prefab) ? prefab as T : null;
            // Any other path yields a fresh blank asset in this stub, whereas Unity returns null
            // when no asset lies at the path.
            T asset = (T)Activator.CreateInstance(typeof(T));
            asset.name = path.Split('/').Last();
            return asset;
        }
    }

    public static class PlayerPrefs
    {
        static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Game", "PlayerPrefs.txt");
        static Dictionary<string, object> values;

        /// <summary>The file the values are kept in.</summary>
        public static string path
        {
            get => file;
            set
            {
                file = value;
                values = null;
            }
        }

        static Dictionary<string, object> Values()
        {
            if (values == null)
            {
                values = new Dictionary<string, object>();
                if (File.Exists(file))
                    foreach (string[] line in File.ReadAllLines(file).Select(l => l.Split('\t', 3)))
                        values[line[1]] = line[0] == "i" ? int.Parse(line[2], CultureInfo.InvariantCulture)
                            : line[0] == "f" ? float.Parse(line[2], CultureInfo.InvariantCulture) : (object)line[2];
            }
            return values;
        }

        static T Get<T>(string key, T defaultValue) => Values().TryGetValue(key, out object value) && value is T t ? t : defaultValue;

        static void Set(string key, object value)
        {
            Values()[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            // Every Set rewrites the whole file at once in this stub; Unity keeps changes in
            // memory until PlayerPrefs.Save or quit.
            File.WriteAllLines(file, values.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + p.Key + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    /// <summary>Plays by printing the clip's name.</summary>
    public class AudioSource : Component
    {
        public bool loop;
        public bool playOnAwake = true;
        public bool mute;
        public float volume = 1f;
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("[music] " + clip?.name);
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            // This stub ignores position and volume and only prints, unlike Unity, which plays the
            // clip through a temporary source at that point.
            Console.WriteLine("[audio] " + clip?.name);
        }
    }

    /// <summary>Plays from Play until Stop or until its duration has passed.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        bool playing;
        double startTime;

        public bool isPlaying => playing && Engine.time - startTime < duration;

        public void Play()
        {
            playing = true;
            startTime = Engine.time;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class RectTransform : Component
    {
        public Vector2 sizeDelta;
    }
}
