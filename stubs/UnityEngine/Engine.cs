// Plain stand-in for the Unity engine: time, input, application, resources, colliders, camera,
// audio, PlayerPrefs and the editor attributes, as the game's scripts call them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime
        {
            get { return Host.FrameTime; }
        }

        /// <summary>
        /// Unity's fixedDeltaTime is its own physics step, 0.02 seconds by default; here it is the
        /// same frame time as deltaTime.
        /// </summary>
        public static float fixedDeltaTime
        {
            get { return Host.FrameTime; }
        }

        public static float time { get; internal set; }

        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// Unity numbers keys by their key codes, Escape being 27 and Home 278; here they are 0, 1 and
    /// 2.
    /// </summary>
    public enum KeyCode
    {
        None,
        Escape,
        Home
    }

    /// <summary>
    /// The host sets the tilt and the keys, a key being down for one frame.
    /// </summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 acceleration { get; set; }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }
    }

    public class AsyncOperation
    {
        static readonly List<AsyncOperation> loading = new List<AsyncOperation>();

        /// <summary>
        /// Unity raises progress while the scene loads; here it stays 0 until the host's Finish
        /// sets each pending load to 1.
        /// </summary>
        public float progress { get; private set; }

        internal AsyncOperation()
        {
            loading.Add(this);
        }

        internal static void Finish()
        {
            foreach (AsyncOperation operation in loading)
            {
                operation.progress = 1;
            }
            loading.Clear();
        }
    }

    public static class Application
    {
        public static int targetFrameRate;

        /// <summary>
        /// The scene is replaced at the end of the frame.
        /// </summary>
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            Host.pendingScene = levelName;
            return new AsyncOperation();
        }

        public static void OpenURL(string url)
        {
            Host.Print("[url] " + url);
        }

        /// <summary>
        /// Unity ends the player; here only a flag is set for the host to read.
        /// </summary>
        public static void Quit()
        {
            Host.Print("[quit]");
            Host.QuitRequested = true;
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            Object asset;
            return Host.assets.TryGetValue(path, out asset) ? asset : null;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Host.Print("[log] " + message);
        }

        public static void LogWarning(object message)
        {
            Host.Print("[warning] " + message);
        }

        public static void LogError(object message)
        {
            Host.Print("[error] " + message);
        }
    }

    public static class LayerMask
    {
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "NpcCar" };

        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(layers, layerName);
        }
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// The box in the world: position plus center, size times scale.
        /// </summary>
        public Bounds bounds
        {
            // Unity moves the center through the object's scale and rotation and boxes the rotated
            // collider; here rotation is ignored and the center is added unscaled, so center
            // (0,1,0) at scale 2 sits 1 above the position, not 2.
            get
            {
                Vector3 scale = transform.WorldScale;
                return new Bounds(transform.position + center, new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), Math.Abs(size.z * scale.z)));
            }
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The camera of the first active object tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            // Unity takes the first enabled Camera tagged MainCamera; this stub checks only that
            // the object is active, not that the component is enabled.
            get
            {
                foreach (GameObject go in Host.objects)
                {
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() != null)
                    {
                        return go.GetComponent<Camera>();
                    }
                }
                return null;
            }
        }
    }

    /// <summary>
    /// A named blank: no sound is had here.
    /// </summary>
    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// Prints one line when Play or Stop changes whether it plays.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        public bool playOnAwake = true;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// Unity's Play restarts a clip that is already playing from its start; here a second Play
        /// changes nothing.
        /// </summary>
        public void Play()
        {
            if (!isPlaying)
            {
                Host.Print("[audio] play " + (clip == null ? "nothing" : clip.name));
            }
            isPlaying = true;
        }

        public void Stop()
        {
            if (isPlaying)
            {
                Host.Print("[audio] stop " + (clip == null ? "nothing" : clip.name));
            }
            isPlaying = false;
        }
    }

    /// <summary>
    /// Kept in a file (FilePath) from one run to the next; Save writes it.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string FilePath = "PlayerPrefs.json";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        internal static void Reload()
        {
            values = null;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Values.ContainsKey(key) && int.TryParse(Values[key], NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            float value;
            return Values.ContainsKey(key) && float.TryParse(Values[key], NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.ContainsKey(key) ? Values[key] : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString(CultureInfo.InvariantCulture);
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value.ToString("R", CultureInfo.InvariantCulture);
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        /// <summary>
        /// Unity also writes PlayerPrefs to disk when the application quits; here nothing reaches
        /// the file without Save.
        /// </summary>
        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        /// <summary>
        /// The tooltip text is dropped here, while Unity's attribute keeps it in its tooltip field.
        /// </summary>
        public TooltipAttribute(string tooltip)
        {
        }
    }
}
