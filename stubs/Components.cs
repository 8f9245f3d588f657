// Stand-in for the Unity engine's built-in components: Camera, renderers and materials,
// GUIText and GUITexture, Animation with its clock, Animator, AudioSource with its clock,
// ParticleSystem. Plain values, with the behaviour the game's scripts rely on.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor;
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main => Host.Cameras().FirstOrDefault(c => c.gameObject.tag == "MainCamera");

        /// <summary>Perspective projection with a 60 degree vertical field of view, in pixels (y up).</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float w = rect.width * Screen.width, h = rect.height * Screen.height, f = 1 / (float)Math.Tan(Math.PI / 6);
            return new Vector3(rect.x * Screen.width + (v.x * f * h / w / v.z + 1) / 2 * w,
                rect.y * Screen.height + (v.y * f / v.z + 1) / 2 * h, v.z);
        }
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        internal override void Cloned() => material = new Material { name = material.name, color = material.color };
    }

    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public void SetVertexCount(int count) { }
        public void SetWidth(float start, float end) { }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }

    public class GUIText : Behaviour
    {
        public string text = "";
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Rect pixelInset;

        /// <summary>The transform's position as a screen fraction plus the inset, in GUI coordinates (y down).</summary>
        internal Rect ScreenRect()
        {
            Vector3 p = transform.position;
            float y = p.y * Screen.height + pixelInset.y;
            return new Rect(p.x * Screen.width + pixelInset.x, Screen.height - y - pixelInset.height, pixelInset.width, pixelInset.height);
        }
    }

    public enum WrapMode { Once, Loop }

    public class AnimationClip : Object
    {
        public float length = 1;
        public WrapMode wrapMode;
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public string name;
        public float time, speed = 1, weight = 1;
        public int layer;
        public bool enabled;
        public float length => clip.length;
        public float normalizedTime { get => time / length; set => time = value * length; }
        public void AddMixingTransform(Transform mix) { }
        public static implicit operator bool(AnimationState s) => s != null;
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public void AddClip(AnimationClip clip, string name) => states[name] = new AnimationState { clip = clip, name = name };
        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : null;
        public bool isPlaying => states.Values.Any(s => s.enabled);
        public bool IsPlaying(string name) => this[name]?.enabled == true;
        public AnimationClip GetClip(string name) => this[name]?.clip;

        public void Play(string name) => Begin(name, true);
        public void CrossFade(string name) => Begin(name, true);
        public void Blend(string name) => Begin(name, false);
        public void Stop()
        {
            foreach (var s in states.Values) { s.enabled = false; s.time = 0; }
        }

        // Play and CrossFade stop the other clips of the same layer; a clip already playing goes on.
        void Begin(string name, bool stopLayer)
        {
            var state = this[name];
            if (state == null) return;
            if (stopLayer)
                foreach (var s in states.Values.Where(s => s != state && s.layer == state.layer)) { s.enabled = false; s.time = 0; }
            if (!state.enabled) { state.enabled = true; state.time = 0; }
        }

        internal void Tick()
        {
            foreach (var s in states.Values.Where(s => s.enabled))
            {
                s.time += Time.deltaTime * s.speed;
                if (s.clip.wrapMode != WrapMode.Loop && s.time >= s.length) { s.enabled = false; s.time = 0; }
            }
        }

        internal override void Cloned() => states = states.ToDictionary(p => p.Key, p => new AnimationState
        { clip = p.Value.clip, name = p.Key, speed = p.Value.speed, layer = p.Value.layer, weight = p.Value.weight });
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0;
    }

    public class AudioClip : Object
    {
        public float length = 1;
    }

    public enum AudioRolloffMode { Logarithmic, Linear }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1, spread, maxDistance = 500;
        public AudioRolloffMode rolloffMode;
        public bool loop;
        public bool isPlaying { get; private set; }
        float played;

        public void Play()
        {
            isPlaying = clip;
            played = 0;
        }
        public void Stop() => isPlaying = false;

        // Audio runs on real time, so it goes on while the time scale is 0.
        internal void Tick()
        {
            if (!isPlaying) return;
            played += Host.Step;
            if (!loop && played >= clip.length) isPlaying = false;
        }
    }

    public struct Particle { }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
        public float startLifetime = 1, startSize = 1, startSpeed = 5;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        // Simulates the given time ahead and leaves the system paused.
        public void Simulate(float t, bool withChildren) => isPlaying = false;
    }
}
