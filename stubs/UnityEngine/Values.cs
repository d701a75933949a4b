// Stand-in for the Unity engine's value types, audio, colliders, preferences, platform, logging and
// immediate GUI (the engine is served by no registry). Sound and drawing are not made: an audio
// source keeps what it played, and the GUI prints what it draws.
using System;
using System.Collections.Generic;
using System.Globalization;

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

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) => a + (b - a) * t;

        public static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
    }

    public struct Color
    {
        public float r, g, b, a;
    }

    public static class Mathf
    {
        public static float Floor(float f) => MathF.Floor(f);

        /// <summary>
        /// Math.Clamp throws ArgumentException when min is greater than max, whereas Unity's
        /// Mathf.Clamp returns a value without throwing; the slider setter below passes maxValue as
        /// max, so a negative maxValue throws here.
        /// </summary>
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);

        public static float MoveTowards(float current, float target, float maxDelta) =>
            Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
    }

    public class Material : Object
    {
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool mute;
        public bool playOnAwake = true;
        /// <summary>Not the engine's: how often it was asked to play, and the last clip, for a run to see.</summary>
        public int plays;
        public AudioClip lastPlayed;

        public void Play() => PlayOneShot(clip);

        public void PlayDelayed(float delay) => Engine.Later(delay, Play);

        public void PlayOneShot(AudioClip clip)
        {
            plays++;
            lastPlayed = clip;
        }

        internal override void OnAwake()
        {
            if (playOnAwake && clip != null)
                Play();
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this process's memory and are gone when it ends, unlike Unity, which
        /// saves PlayerPrefs on the device between runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;

        public static void SetInt(string key, int value) => values[key] = value;

        public static string GetString(string key) => values.TryGetValue(key, out object v) && v is string s ? s : "";

        public static void SetString(string key, string value) => values[key] = value;

        public static void DeleteAll() => values.Clear();
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android,
        IPhonePlayer
    }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer here, whereas Unity reports the platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string loadedLevelName => Engine.sceneName;

        public static void OpenURL(string url) => Console.WriteLine("[open url] " + url);
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("[log] " + message);
    }

    public static class GUILayout
    {
        /// <summary>Not the engine's: the button text the host presses in the next OnGUI.</summary>
        public static string pressed;

        public static void Label(string text) => Console.WriteLine("[label] " + text);

        public static bool Button(string text)
        {
            Console.WriteLine("[button] " + text);
            if (text != pressed)
                return false;
            pressed = null;
            return true;
        }

        public static void BeginHorizontal()
        {
        }

        public static void EndHorizontal()
        {
        }
    }

    public class TextAreaAttribute : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Slider : Behaviour
    {
        float current;
        public float maxValue = 1;

        /// <summary>Kept between 0 and maxValue, as the engine's slider does.</summary>
        public float value
        {
            get => current;
            set => current = Mathf.Clamp(value, 0, maxValue);
        }
    }
}
