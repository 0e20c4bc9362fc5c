// Stand-in for the Unity engine's built-in components and services: camera, rendering objects,
// audio, animation, physics, navigation, GUITexture and PlayerPrefs. Unity is not rebuilt: there
// is no rendering and no sound; a sound that starts prints one line naming its clip.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fov = 60f;
        public RenderTexture targetTexture;
        public Rect rect = new Rect(0, 0, 1, 1);
        public float orthographicSize = 5f;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects())
                {
                    Camera c = go.tag == "MainCamera" ? go.GetComponent<Camera>() : null;
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }
        public static Camera mainCamera { get { return main; } }

        /// <summary>Pixels from the bottom left of the 800 × 480 screen; z is the depth in front.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = transform.InverseTransformDirection(p - transform.position);
            float f = Screen.height / 2f / Mathf.Tan(fov * Mathf.Deg2Rad / 2f);
            float z = Math.Abs(l.z) < 1e-4f ? 1e-4f : l.z;
            return new Vector3(Screen.width / 2f + l.x / z * f, Screen.height / 2f + l.y / z * f, l.z);
        }
    }

    public class Texture : Object { }

    /// <summary>Blank: there is no art.</summary>
    public class Texture2D : Texture
    {
        /// <summary>
        /// Width and height are ignored and nothing is allocated, unlike Unity, whose texture has
        /// that size.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public enum RenderTextureFormat { ARGB32, Depth, ARGBHalf, RGB565, ARGB4444, ARGB1555, Default }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { name = "RenderTexture " + width + "x" + height; }
        /// <summary>
        /// Does nothing, where Unity frees the texture's hardware resources.
        /// </summary>
        public void Release() { }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial = new Material();
        [NonSerialized] bool own;

        /// <summary>This renderer's own copy of the shared material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!own) sharedMaterial = new Material { mainTexture = sharedMaterial.mainTexture, mainTextureOffset = sharedMaterial.mainTextureOffset };
                own = true;
                return sharedMaterial;
            }
        }
    }

    public class LightmapData
    {
        public Texture2D lightmapFar;
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps = new LightmapData[0];
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    /// <summary>
    /// Load never gives null in this stub: any path yields a blank texture, unlike Unity, which
    /// returns null when no asset is at that path.
    /// </summary>
    public static class Resources
    {
        /// <summary>A blank placeholder texture named after its path.</summary>
        public static Object Load(string path) { return new Texture2D(1, 1) { name = path }; }
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Emits nothing; in Unity, Play starts the system's particles.
        /// </summary>
        public void Play() { }
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
    }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>A named, silent clip of lengthSamples / frequency seconds.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = lengthSamples / (float)frequency };
        }
    }

    /// <summary>Silent: Play prints the clip's name on standard output; isPlaying follows its length.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool playOnAwake = true;
        public AudioRolloffMode rolloffMode;
        float startedAt;
        bool playing, paused;

        public bool isPlaying
        {
            get
            {
                return playing && !paused && clip != null && (loop || Time.realtimeSinceStartup - startedAt < clip.length);
            }
        }

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            paused = false;
            startedAt = Time.realtimeSinceStartup;
            Console.WriteLine("♪ " + clip.name);
        }

        public void Pause() { paused = true; }
        public void Stop() { playing = false; }
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public float length { get { return clip.length; } }
    }

    /// <summary>Clips by name; Play and CrossFade switch the clip that plays.</summary>
    public class Animation : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        public string playing;

        public void AddClip(AnimationClip clip, string newName)
        {
            clip.name = newName;
            clips.Add(clip);
        }

        public AnimationState this[string name]
        {
            get
            {
                AnimationClip c = clips.FirstOrDefault(x => x.name == name);
                return c == null ? null : new AnimationState { clip = c };
            }
        }

        public bool Play(string name)
        {
            if (this[name] == null) return false;
            playing = name;
            return true;
        }
    }

    public class Collider : Component { }

    /// <summary>A box of size around center, in its object's local space.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>Distance along the ray to the box, or -1; a ray that starts inside does not hit.</summary>
        internal float Hit(Vector3 origin, Vector3 direction)
        {
            Vector3 o = transform.InverseTransformPoint(origin) - center;
            Vector3 d = transform.InverseTransformPoint(origin + direction) - center - o;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { size.x / 2, size.y / 2, size.z / 2 };
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(os[i]) > hs[i]) inside = false;
                if (Math.Abs(ds[i]) < 1e-8f)
                {
                    if (Math.Abs(os[i]) > hs[i]) return -1;
                    continue;
                }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return inside || near > far || near < 0 ? -1 : near;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        /// <summary>The nearest box collider of an active object on the mask.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = distance;
            foreach (GameObject go in Engine.SceneObjects())
            {
                if ((layerMask & 1 << go.layer) == 0) continue;
                // Only box colliders are tested, unlike Unity, which casts against every collider
                // shape.
                foreach (BoxCollider box in go.components.OfType<BoxCollider>())
                {
                    float t = box.Hit(origin, d);
                    if (t >= 0 && t <= best)
                    {
                        best = t;
                        hitInfo = new RaycastHit { collider = box, point = origin + d * t, distance = t };
                    }
                }
            }
            return hitInfo.collider != null;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            return Raycast(start, end - start, out hitInfo, Vector3.Distance(start, end), layerMask);
        }
    }

    /// <summary>No navigation mesh: the agent goes straight toward its destination at its speed.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3 target;
        bool moving;

        public Vector3 destination { get { return target; } }

        public bool SetDestination(Vector3 point)
        {
            target = point;
            moving = true;
            return true;
        }

        public void Stop() { moving = false; }

        internal override void Tick()
        {
            if (!moving) return;
            Vector3 to = target - transform.position;
            float step = speed * Time.deltaTime;
            // Moves at full speed from the first frame and never turns the agent, unlike Unity,
            // which accelerates along a mesh path and by default rotates the agent toward the way
            // it moves.
            transform.position = to.magnitude <= step ? target : transform.position + to.normalized * step;
        }
    }

    /// <summary>
    /// Kept in a file, so that progress survives a restart: the path in the environment variable
    /// PLAYERPREFS, else PlayerPrefs.txt in the working folder. A line a key: key, tab, value.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt"; }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                    }
                }
                return values;
            }
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            // Every set rewrites the whole file at once, where Unity keeps changes in memory until
            // Save is called or the application quits normally.
            Save();
        }

        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            string s;
            int v;
            return Values.TryGetValue(key, out s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            string s;
            float v;
            return Values.TryGetValue(key, out s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }

        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue)
        {
            string s;
            return Values.TryGetValue(key, out s) ? s : defaultValue;
        }
        public static void SetString(string key, string value) { Set(key, value); }
    }
}
