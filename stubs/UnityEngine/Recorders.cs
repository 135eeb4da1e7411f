// Stand-in for the Unity engine (UnityEngine): animation, audio, particles, rendering, cameras and the
// canvas. None of them draws or plays anything; each keeps what it is told and answers it back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Keeps parameters (GetBool answers the last SetBool); no state machine runs.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public float speed { get; set; } = 1f;
        public float playbackTime { get; set; }

        /// <summary>
        /// Play changes nothing in this stub, unlike Unity's Animator, which moves to the named
        /// state.
        /// </summary>
        public void Play(string stateName) { }
        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters.Remove(name);
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void Rebind() => parameters.Clear();
    }

    public class AudioClip : Object { }

    /// <summary>Plays nothing: keeps its settings, whether it is playing, and the last one-shot clip.</summary>
    public class AudioSource : Behaviour
    {
        [SerializeField] float m_Volume = 1f;
        bool paused;

        [field: SerializeField] public AudioClip clip { get; set; }
        [field: SerializeField] public bool mute { get; set; }
        [field: SerializeField] public bool loop { get; set; }
        public float volume { get => m_Volume; set => m_Volume = Math.Clamp(value, 0f, 1f); }
        public bool isPlaying { get; private set; }
        public AudioClip lastOneShot { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
            paused = false;
        }

        public void Pause()
        {
            paused = isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying |= paused;
            paused = false;
        }

        /// <summary>
        /// Unlike Unity, this stub plays nothing, ignores volumeScale and leaves isPlaying as it
        /// was. It only records the clip.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) => lastOneShot = clip;
    }

    public class ParticleSystem : Component
    {
        public int particleCount { get; private set; }
        public void Emit(int count) => particleCount += count;
        public void Clear() => particleCount = 0;
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;
    }

    /// <summary>material is materials[0]; a renderer given none gets one blank material.</summary>
    public class Renderer : Component
    {
        [SerializeField] Material[] m_Materials;

        [field: SerializeField] public bool enabled { get; set; } = true;
        public Material[] materials { get => m_Materials ??= new[] { new Material() }; set => m_Materials = value; }
        /// <summary>
        /// Unity's material getter gives the renderer its own copy of the material. In this stub it
        /// is materials[0] itself, shared with whatever else holds it.
        /// </summary>
        public Material material { get => materials[0]; set => materials[0] = value; }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class Sprite : Object { }

    public class Camera : Behaviour { }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        [field: SerializeField] public RenderMode renderMode { get; set; }
        [field: SerializeField] public Camera worldCamera { get; set; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly Dictionary<int, float> globalFloats = new Dictionary<int, float>();

        public static int PropertyToID(string name) => ids.TryGetValue(name, out var id) ? id : ids[name] = ids.Count + 1;
        public static void SetGlobalFloat(int nameID, float value) => globalFloats[nameID] = value;
        public static float GetGlobalFloat(int nameID) => globalFloats.TryGetValue(nameID, out var v) ? v : 0f;
    }
}
