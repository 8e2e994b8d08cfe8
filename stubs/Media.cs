// Stand-in for the Unity engine's rendering, animation, particles and audio (UnityEngine.Camera, Renderer,
// Material, Shader, Texture2D, Light, Projector, LineRenderer, Terrain, RenderSettings, QualitySettings,
// Screen, Animation, ParticleEmitter, AudioClip, AudioSource): nothing is drawn or heard; each keeps the
// state that the player's screen dump shows, and a sound that starts prints "sound NAME".
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1024 by 768 in this stub, unlike Unity, where Screen.width
        /// and Screen.height give the actual size of the game window.
        /// </summary>
        public static int width => 1024;
        public static int height => 768;
        public static bool showCursor = true;
    }

    public static class RenderSettings
    {
        public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
    }

    public static class QualitySettings
    {
        static int level = 3;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = Mathf.Clamp(index, 0, 5);
        public static void IncreaseLevel() => SetQualityLevel(level + 1);
        public static void DecreaseLevel() => SetQualityLevel(level - 1);
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            // Any name gives a shader here, made and cached on first request, unlike Unity, where
            // Shader.Find returns null for a shader it cannot find.
            if (!shaders.TryGetValue(name, out Shader s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Shader shader;
        [NonSerialized] internal Renderer owner;
        public Material(Shader shader) { this.shader = shader; name = "Material"; }
        public Material(Material source) { name = source.name; color = source.color; shader = source.shader; }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        /// <summary>
        /// ReadPixels and Apply do nothing in this stub, so the texture never holds pixels, unlike
        /// Unity, where ReadPixels copies from the active render target and Apply uploads the
        /// changes.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class RenderTexture : Texture { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];

        /// Like Unity, the first use of material or materials gives this renderer its own copies.
        Material Own(int i)
        {
            Material m = sharedMaterials[i];
            if (m != null && m.owner != this) sharedMaterials[i] = m = new Material(m) { name = m.name + " (Instance)", owner = this };
            return m;
        }
        public Material sharedMaterial
        {
            get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
            set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
        }
        public Material material
        {
            get => sharedMaterials.Length > 0 ? Own(0) : null;
            set { sharedMaterial = value; if (value != null) value.owner = this; }
        }
        public Material[] materials
        {
            get { for (int i = 0; i < sharedMaterials.Length; i++) Own(i); return (Material[])sharedMaterials.Clone(); }
            set => sharedMaterials = (Material[])value.Clone();
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public float startWidth, endWidth;
        public Vector3[] positions = new Vector3[0];
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetVertexCount(int count) => Array.Resize(ref positions, count);
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public Color color = Color.white;
    }

    public class Projector : Behaviour
    {
        public float orthographicSize = 10f;
        public Material material;
    }

    public class TerrainData : Object
    {
        public float wavingGrassSpeed, wavingGrassAmount, wavingGrassStrength;
        public Color wavingGrassTint = Color.white;
    }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData;
        public float detailObjectDistance = 80f;
        public static Terrain activeTerrain => Engine.All<Terrain>().FirstOrDefault();
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        const float nearClipPlane = 0.3f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture;

        public static Camera main => Engine.All<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
        public float pixelWidth => rect.width * Screen.width;
        public float pixelHeight => rect.height * Screen.height;
        /// <summary>
        /// Render draws nothing here, unlike Unity, which renders the camera's view when this is
        /// called.
        /// </summary>
        public void Render() { }

        float Tan => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Ray ScreenPointToRay(Vector3 position)
        {
            float nx = (position.x - rect.x * Screen.width) / pixelWidth * 2f - 1f;
            float ny = (position.y - rect.y * Screen.height) / pixelHeight * 2f - 1f;
            Vector3 dir = transform.rotation * new Vector3(nx * Tan * pixelWidth / pixelHeight, ny * Tan, 1f);
            return new Ray(transform.position + dir * nearClipPlane, dir);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float z = Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
            return new Vector3(rect.x * Screen.width + (l.x / (z * Tan * pixelWidth / pixelHeight) + 1f) * 0.5f * pixelWidth,
                rect.y * Screen.height + (l.y / (z * Tan) + 1f) * 0.5f * pixelHeight, l.z);
        }
    }

    public class AnimationClip : Object { }

    public class AnimationState
    {
        public string name;
        public float time;
        public float speed = 1f;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        [NonSerialized] bool begun;
        [NonSerialized] readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        [NonSerialized] internal AnimationState playing;

        public AnimationState this[string name]
        {
            get
            {
                // A name with no clip still gets a new state here, unlike Unity, where the indexer
                // returns null for an unknown animation name.
                if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name };
                return s;
            }
        }
        public bool IsPlaying(string name) => playing != null && playing.name == name;
        public bool Play() => clip != null && Play(clip.name);
        /// <summary>
        /// Play returns true for any name here, unlike Unity, which returns false when the
        /// animation cannot be played.
        /// </summary>
        public bool Play(string name) { Switch(name); return true; }
        public void CrossFade(string name) => Switch(name);
        /// <summary>
        /// The fade length is ignored and the new state takes over at once, whereas Unity blends
        /// from the old state to the new one over fadeLength seconds.
        /// </summary>
        public void CrossFade(string name, float fadeLength) => Switch(name);
        public void Stop() => playing = null;

        /// A state that starts playing starts at time 0; one already playing keeps its time.
        void Switch(string name)
        {
            AnimationState s = this[name];
            if (playing == s) return;
            s.time = 0f;
            playing = s;
        }
        /// Before the scripts' first Start, the default clip plays when playAutomatically is on.
        internal void Begin()
        {
            if (begun) return;
            begun = true;
            if (playAutomatically && enabled) Play();
        }
        internal void Advance()
        {
            if (enabled && playing != null) playing.time += Time.deltaTime * playing.speed;
        }
    }

    public class ParticleEmitter : Component
    {
        struct Particle { public Vector3 position, velocity; public float age; }

        public bool enabled = true;
        public bool emit = true;
        public float minSize = 0.1f, maxSize = 0.1f;
        public float minEmission = 50f, maxEmission = 100f;
        public Vector3 localVelocity;
        [NonSerialized] readonly List<Particle> particles = new List<Particle>();
        [NonSerialized] float owed;

        public int particleCount => particles.Count;
        /// Runs the system on by deltaTime in frame-length steps, so particles born during it keep their ages.
        public void Simulate(float deltaTime)
        {
            List<Collider> colliders = Physics.Colliders();
            for (float t = deltaTime; t > 1e-4f; t -= 0.02f) Step(Mathf.Min(t, 0.02f), colliders);
        }

        internal static void Fly(List<ParticleEmitter> emitters, float deltaTime)
        {
            if (emitters.Count == 0) return;
            List<Collider> colliders = Physics.Colliders();
            foreach (ParticleEmitter e in emitters) if (e.enabled) e.Step(deltaTime, colliders);
        }

        /// Emits, then moves each particle; one that meets a solid collider tells that object and goes.
        void Step(float dt, List<Collider> colliders)
        {
            if (emit)
            {
                owed += Random.Range(minEmission, maxEmission) * dt;
                for (; owed >= 1f; owed--)
                    particles.Add(new Particle { position = transform.position, velocity = transform.rotation * localVelocity });
            }
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                Particle p = particles[i];
                float length = p.velocity.magnitude * dt;
                if (length > 0f && Physics.Cast(colliders, p.position, p.velocity.normalized, length, ~0, true, out RaycastHit hit))
                {
                    particles.RemoveAt(i);
                    Engine.SendToObject(hit.collider.gameObject, "OnParticleCollision", gameObject);
                    continue;
                }
                p.position += p.velocity * dt;
                p.age += dt;
                if (p.age >= 1f) particles.RemoveAt(i);
                else particles[i] = p;
            }
        }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip lasts one second here, so isPlaying on a non-looping source turns false one
        /// second after Play, unlike Unity, where length is the clip's real duration.
        /// </summary>
        public float length => 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        [NonSerialized] float end = -1f;
        [NonSerialized] bool looping;

        public bool isPlaying => clip != null && (looping || Time.time < end);
        public void Play()
        {
            if (clip == null) return;
            Engine.Print("sound " + clip.name);
            looping = loop;
            end = Time.time + clip.length;
        }
        public void Stop() { looping = false; end = -1f; }
        /// <summary>
        /// Nothing plays and volumeScale is ignored; only the clip's name is printed, unlike Unity,
        /// which plays the clip at the source's volume scaled by volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            if (oneShot != null) Engine.Print("sound " + oneShot.name);
        }
        public static void PlayClipAtPoint(AudioClip sound, Vector3 position)
        {
            if (sound != null) Engine.Print("sound " + sound.name);
        }
    }
}
