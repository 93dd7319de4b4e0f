// Stand-in for the Unity engine: values, time, input, screen, PlayerPrefs and the components that
// the game's scripts use. Nothing is drawn, played or simulated: the start plays physics.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
    }

    public struct Quaternion
    {
        internal Vector3 euler;
        public static Quaternion identity { get { return new Quaternion(); } }
        public static Quaternion Euler(float x, float y, float z) { return new Quaternion { euler = new Vector3(x, y, z) }; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public static class Mathf
    {
        // Halves go to the even number, as in Unity.
        public static float Round(float f) { return (float)Math.Round(f, MidpointRounding.ToEven); }
        public static float Abs(float f) { return Math.Abs(f); }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static int Range(int min, int max) { return rng.Next(min, max); }
        /// <summary>
        /// NextDouble stays below 1, so this never returns max, while Unity's float Range can
        /// return it.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
    }

    public static class Time
    {
        public static float deltaTime, timeScale = 1;
        internal static float time;
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public enum TouchPhase { Began }

    public enum KeyCode { G }

    public static class Input
    {
        public static Touch[] touches { get { return Engine.touches.ToArray(); } }
        public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key); }
    }

    // One fixed phone screen.
    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public static class Application
    {
        public static int targetFrameRate;
        /// <summary>Stand-in only: set by Quit; the start ends its run on it.</summary>
        public static bool quitRequested;
        public static void Quit() { quitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    // Kept in a file in the working folder, so that they are there at the next run, as on a device.
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, int> prefs;

        static Dictionary<string, int> Prefs()
        {
            if (prefs == null)
            {
                prefs = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
            }
            return prefs;
        }

        public static bool HasKey(string key) { return Prefs().ContainsKey(key); }

        public static int GetInt(string key)
        {
            int value;
            Prefs().TryGetValue(key, out value);
            return value;
        }

        public static void SetInt(string key, int value)
        {
            Prefs()[key] = value;
            // Every SetInt rewrites the whole file at once, where Unity keeps changes in memory
            // until they are saved, as by Save or on quitting.
            File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
        }

        internal static void DeleteAll()
        {
            prefs = new Dictionary<string, int>();
            File.Delete(file);
        }
    }

    public class HideInInspector : Attribute { }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored and nothing is added, unlike Unity, which adds the required
        /// component along with the script.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    /// <summary>
    /// An empty marker: the engine here resumes a coroutine in the next frame whatever it yields,
    /// not after the frame is drawn as Unity does.
    /// </summary>
    public class WaitForEndOfFrame { }

    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name; }
    }

    // No animation plays: Play sets the state at once, and parameters keep the values set.
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        internal string state = "";
        /// <summary>Stand-in only: the parameters as SetTrigger, SetBool and SetFloat left them.</summary>
        public Dictionary<string, object> values = new Dictionary<string, object>();

        public void Play(string stateName) { state = stateName; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }
        public void SetTrigger(string name) { values[name] = true; }
        public void SetBool(string name, bool value) { values[name] = value; }
        public void SetFloat(string name, float value) { values[name] = value; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic, freezeRotation;
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger, usedByEffector;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class PlatformEffector2D : Behaviour
    {
        public bool useSideFriction;
    }

    public class Collision2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>
        /// The first enabled box collider on the mask's layers within radius of point. A box is its
        /// object's position plus its offset, mirrored by localScale.x, and its size.
        /// </summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (GameObject g in Engine.objects.Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0))
            {
                BoxCollider2D b = g.GetComponent<BoxCollider2D>();
                if (b == null || !b.enabled) continue;
                Vector3 p = g.transform.position;
                // Rotation is ignored and the size is not scaled by localScale, unlike Unity's
                // colliders, which take the transform's rotation and scale.
                float dx = Math.Max(Math.Abs(point.x - p.x - b.offset.x * Math.Sign(g.transform.localScale.x)) - b.size.x / 2, 0);
                float dy = Math.Max(Math.Abs(point.y - p.y - b.offset.y) - b.size.y / 2, 0);
                if (dx * dx + dy * dy <= radius * radius) return b;
            }
            return null;
        }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        /// <summary>
        /// isPlaying stays true from here on, where in Unity a system that does not loop stops once
        /// its duration and particles run out.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class Material : Object { }

    public class TrailRenderer : Component
    {
        public Material material;
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
    }

    // No sound device: Play has nothing to play.
    public class AudioSource : Behaviour
    {
        public float pitch = 1;
        public void Play() { }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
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
}

namespace UnityEngine.SceneManagement
{
    // No scene loads here: the class is only the namespace that GameController's using names.
    public static class SceneManager { }
}
