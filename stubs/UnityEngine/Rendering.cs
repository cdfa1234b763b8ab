// Stand-in for the Unity engine: what draws and sounds — Screen, an orthographic Camera, sprites,
// textures, SpriteRenderer, Animator and ParticleSystem (state only), CanvasRenderer alpha, and
// AudioSource/AudioClip, which write each sound played to the log. Nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Screen
    {
        internal const int DefaultWidth = 1080;
        internal const int DefaultHeight = 1920;

        public static int width { get; set; } = DefaultWidth;
        public static int height { get; set; } = DefaultHeight;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    /// <summary>An orthographic camera.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic = true;
        [SerializeField] private float m_Aspect = -1f;

        /// <summary>Screen width / height unless set.</summary>
        public float aspect
        {
            get => m_Aspect > 0f ? m_Aspect : (float)Screen.width / Screen.height;
            set => m_Aspect = value;
        }

        /// <summary>The first enabled camera on an active scene object tagged "MainCamera", else the
        /// first live scene camera.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Component c in Engine.components)
                {
                    if (!(c is Camera cam) || !Alive(cam) || cam.gameObject.IsAsset) continue;
                    if (cam.m_Enabled && cam.gameObject.activeInHierarchy && cam.gameObject.tag == "MainCamera") return cam;
                    if (first == null) first = cam;
                }
                return first;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
                               c.y + (p.y / Screen.height - 0.5f) * 2f * orthographicSize,
                               p.z + c.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3(((w.x - c.x) / (2f * orthographicSize * aspect) + 0.5f) * Screen.width,
                               ((w.y - c.y) / (2f * orthographicSize) + 0.5f) * Screen.height,
                               w.z - c.z);
        }
    }

    /// <summary>A blank placeholder texture with a name and a size in pixels.</summary>
    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>A blank placeholder sprite with a name and a size in world units (at scale 1);
    /// its texture has the same name and 100 pixels a unit.</summary>
    public class Sprite : Object
    {
        private Texture2D m_Texture;

        public float width { get; private set; }
        public float height { get; private set; }

        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(width, height, 0f));

        public Texture2D texture => m_Texture ??= new Texture2D(Mathf.RoundToInt(width * 100f), Mathf.RoundToInt(height * 100f)) { name = name };

        public static Sprite Placeholder(string name, float width = 1f, float height = 1f) =>
            new Sprite { m_Name = name, width = width, height = height };
    }

    public class Renderer : Component
    {
        [SerializeField] internal bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set => m_Enabled = value;
        }

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;

        /// <summary>The sprite's size times the lossy scale, centred at the position.</summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector2 size = sprite != null ? new Vector2(sprite.width, sprite.height) : Vector2.zero;
                return new Bounds(transform.position, new Vector3(size.x * Mathf.Abs(s.x), size.y * Mathf.Abs(s.y), 0f));
            }
        }
    }

    /// <summary>Keeps the parameters set on it; no animation plays.</summary>
    public class Animator : Behaviour
    {
        [System.NonSerialized] private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [System.NonSerialized] private readonly List<string> triggers = new List<string>();

        /// <summary>Every trigger set so far, in order; an id set by hash reads "#id".</summary>
        public IReadOnlyList<string> Triggers => triggers;
        public string LastTrigger => triggers.Count > 0 ? triggers[triggers.Count - 1] : null;

        public void SetTrigger(string name) => triggers.Add(name);
        public void SetTrigger(int id) => triggers.Add("#" + id);
        public void ResetTrigger(string name) => triggers.Remove(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
    }

    public class ParticleSystem : Component
    {
        [SerializeField] private float m_Duration = 5f;
        private double playStart = double.NegativeInfinity;

        public struct MainModule
        {
            private readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }

            public float duration
            {
                get => system.m_Duration;
                set => system.m_Duration = value;
            }
        }

        public MainModule main => new MainModule(this);

        /// <summary>True from Play until its duration has passed on the clock.</summary>
        public bool isPlaying => Time.s_Time < playStart + m_Duration;

        public void Play() => playStart = Time.s_Time;
        public void Stop() => playStart = double.NegativeInfinity;
    }

    public class CanvasRenderer : Component
    {
        [SerializeField] private float m_Alpha = 1f;

        public void SetAlpha(float alpha) => m_Alpha = alpha;
        public float GetAlpha() => m_Alpha;
    }

    /// <summary>A blank placeholder sound with a name.</summary>
    public class AudioClip : Object
    {
        public static AudioClip Placeholder(string name) => new AudioClip { m_Name = name };
    }

    /// <summary>Each sound played is written to the log: "Sound: clip name".</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;
        private bool playing;

        public bool isPlaying => playing;

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            Debug.Log("Sound: " + clip.name);
        }

        public void Stop() => playing = false;

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                Debug.LogError("PlayOneShot was called with a null AudioClip.");
                return;
            }
            Debug.Log("Sound: " + clip.name);
        }
    }
}
