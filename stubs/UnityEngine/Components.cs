// Engine stand-in (not the engine): the engine's own components that the scripts use. Nothing is
// drawn or heard; each keeps its state and answers from it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An orthographic mapping between screen and world (the camera's rotation is not
    /// taken into account): the view is 2 x orthographicSize high, centred on the camera.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        /// <summary>
        /// fieldOfView (and fov) is only stored: every mapping below is orthographic, where Unity
        /// uses the field of view for a perspective camera and casts rays out from the eye rather
        /// than straight along z.
        /// </summary>
        public float fieldOfView = 60f;
        public Color backgroundColor;
        public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        float halfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        public static Camera main
        {
            get
            {
                foreach (Camera c in (Camera[])Object.FindObjectsOfType(typeof(Camera)))
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / halfWidth * Screen.width / 2f + Screen.width / 2f,
                (p.y - c.y) / orthographicSize * Screen.height / 2f + Screen.height / 2f, p.z - c.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (s.x - Screen.width / 2f) / (Screen.width / 2f) * halfWidth,
                c.y + (s.y - Screen.height / 2f) / (Screen.height / 2f) * orthographicSize, c.z + s.z);
        }
        public Ray ScreenPointToRay(Vector3 s) { return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0)), Vector3.forward); }
    }

    public class Texture : Object
    {
        public int width, height;
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public int renderQueue = 2000;
        public Texture mainTexture;
        public Material() { }
        public Material(Material source)
        {
            color = source.color; renderQueue = source.renderQueue; mainTexture = source.mainTexture; name = source.name;
        }
    }

    /// <summary>Reading material or materials gives this renderer its own copies, once.</summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        [SerializeField] Material[] shared = new Material[0];
        [NonSerialized] bool ownCopies;

        public Material[] materials
        {
            get
            {
                if (!ownCopies)
                {
                    if (shared.Length == 0) shared = new Material[] { new Material() };
                    shared = Array.ConvertAll(shared, m => m == null ? new Material() : new Material(m));
                    ownCopies = true;
                }
                return (Material[])shared.Clone();
            }
            set { shared = (Material[])value.Clone(); ownCopies = true; }
        }
        public Material material
        {
            get { return materials[0]; }
            set { materials = new Material[] { value }; }
        }
    }
    public class MeshRenderer : Renderer { }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Color color = Color.gray;
        public Rect pixelInset;
    }

    public sealed class AudioClip : Object
    {
        public int samples, channels, frequency;
        public float length { get { return frequency == 0 ? 0 : (float)samples / frequency; } }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name; clip.samples = lengthSamples; clip.channels = channels; clip.frequency = frequency;
            return clip;
        }
    }

    /// <summary>Plays its clip (none: nothing) until the clip's length has passed, looped or
    /// stopped; volumes are plain values.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        [NonSerialized] bool playing;
        [NonSerialized] double startedAt;

        public void Play()
        {
            playing = clip != null;
            startedAt = Engine.unscaledTime;
        }
        public void Stop() { playing = false; }
        public bool isPlaying
        {
            get { return playing && (loop || Engine.unscaledTime - startedAt < clip.length - 1e-6); }
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }
    public class AudioLowPassFilter : Behaviour { public float cutoffFrequency = 5000f; public float lowpassResonaceQ = 1f; }
    public class AudioHighPassFilter : Behaviour { public float cutoffFrequency = 5000f; public float highpassResonaceQ = 1f; }
    public class AudioEchoFilter : Behaviour { public float delay = 500f; public float decayRatio = 0.5f; public float wetMix = 1f; }
    public class AudioReverbFilter : Behaviour { public float room = -1000f; }
    public class AudioChorusFilter : Behaviour { }
    public class AudioDistortionFilter : Behaviour { public float distortionLevel = 0.5f; }

    /// <summary>Alive while playing, for duration seconds unless it loops.</summary>
    public class ParticleSystem : Component
    {
        public bool playOnAwake = true;
        public bool loop;
        public float duration = 5f;
        [NonSerialized] bool playing;
        [NonSerialized] double startedAt;

        internal override void EngineAwake() { if (playOnAwake) Play(); }
        public void Play() { playing = true; startedAt = Engine.time; }
        public void Stop() { playing = false; }
        public bool isPlaying { get { return IsAlive(); } }
        /// <summary>
        /// Only the duration decides here, and Stop ends it at once; Unity's IsAlive also stays
        /// true while particles already emitted are still alive, and its Stop lets them finish.
        /// </summary>
        public bool IsAlive() { return playing && (loop || Engine.time - startedAt < duration - 1e-6); }
    }

    public enum WrapMode { Default, Once, Loop }

    /// <summary>A clip's events are the host's: it sends the event's method with SendMessage.
    /// There is no curve data: the host gives a clip its length.</summary>
    public sealed class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode = WrapMode.Once;
    }

    public sealed class AnimationState
    {
        internal AnimationClip clip;
        public string name;
        public float time;
        public float speed = 1f;
        public bool enabled;
        public WrapMode wrapMode;
        public float length { get { return clip.length; } }
    }

    /// <summary>Plays one clip at a time by name, moving its state's time by deltaTime x speed;
    /// a clip that does not loop stops at its end (or start, playing backwards).</summary>
    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        [SerializeField] List<AnimationClip> clips = new List<AnimationClip>();
        [SerializeField] List<string> names = new List<string>();
        [NonSerialized] Dictionary<string, AnimationState> states;

        Dictionary<string, AnimationState> all
        {
            get
            {
                if (states == null)
                {
                    states = new Dictionary<string, AnimationState>();
                    for (int i = 0; i < clips.Count; i++)
                    {
                        AnimationState s = new AnimationState();
                        s.clip = clips[i]; s.name = names[i]; s.wrapMode = clips[i].wrapMode;
                        states[names[i]] = s;
                    }
                }
                return states;
            }
        }

        public void AddClip(AnimationClip newClip, string newName)
        {
            clips.Add(newClip);
            names.Add(newName);
            if (clip == null) clip = newClip;
            // The states are rebuilt on the next read with time 0 and enabled false, so adding a
            // clip stops whatever was playing; Unity keeps the existing states when a clip is
            // added.
            states = null;
        }
        public AnimationState this[string name] { get { AnimationState s; return all.TryGetValue(name, out s) ? s : null; } }
        public IEnumerator GetEnumerator() { return all.Values.GetEnumerator(); }
        public bool isPlaying { get { foreach (AnimationState s in all.Values) if (s.enabled) return true; return false; } }
        public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

        public bool Play()
        {
            int i = clips.IndexOf(clip);
            return i >= 0 && Play(names[i]);
        }
        /// <summary>Stops the other clips; a clip already playing goes on from where it is.</summary>
        public bool Play(string name)
        {
            AnimationState s = this[name];
            if (s == null) return false;
            foreach (AnimationState other in all.Values) if (other != s) { other.enabled = false; other.time = 0; }
            s.enabled = true;
            return true;
        }
        public void Stop() { foreach (AnimationState s in all.Values) { s.enabled = false; s.time = 0; } }
        public void Rewind() { foreach (AnimationState s in all.Values) s.time = 0; }

        internal void Advance(float dt)
        {
            foreach (AnimationState s in all.Values)
            {
                if (!s.enabled) continue;
                s.time += dt * s.speed;
                if (s.wrapMode == WrapMode.Loop) s.time = s.length > 0 ? Mathf.Repeat(s.time, s.length) : 0;
                else if (s.time >= s.length && s.speed > 0 || s.time <= 0 && s.speed < 0)
                {
                    s.enabled = false;
                    s.time = 0;
                }
            }
        }
    }
}
