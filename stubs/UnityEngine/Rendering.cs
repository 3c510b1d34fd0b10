// Stand-in for Unity's rendering, animation and audio components: Renderer visibility against the main camera's
// view (OnBecameVisible/OnBecameInvisible), Camera, an Animator with bool/trigger parameters and placeholder
// clips made only of animation events (no state machine, no curves), and audio that writes `sound <clip>` to the
// engine log instead of playing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [field: SerializeField]
        public bool enabled { get; set; } = true;

        /// <summary>Whether Camera.main saw the renderer's position at the end of the last frame.</summary>
        public bool isVisible { get; private set; }

        /// <summary>After LateUpdate: a renderer that comes into view gets OnBecameVisible, one that leaves it
        /// OnBecameInvisible. A disabled or inactive renderer drops out of view silently.</summary>
        internal static void UpdateVisibility()
        {
            Camera cam = Camera.main;
            foreach (Renderer r in EngineHost.Components<Renderer>())
            {
                bool seen = r.enabled && r.gameObject.activeInHierarchy && cam != null && cam.Sees(r.transform.position);
                if (seen != r.isVisible)
                {
                    r.isVisible = seen;
                    if (r.enabled && r.gameObject.activeInHierarchy)
                    {
                        EngineHost.Broadcast(r.gameObject, seen ? "OnBecameVisible" : "OnBecameInvisible", null);
                    }
                }
            }
        }

        internal override void OnEngineDisable() => isVisible = false;
    }

    public sealed class MeshRenderer : Renderer
    {
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>Vertical field of view in degrees.</summary>
        [field: SerializeField]
        public float fieldOfView { get; set; } = 60f;

        /// <summary>Width divided by height.</summary>
        [field: SerializeField]
        public float aspect { get; set; } = 16f / 9f;

        /// <summary>The first enabled Camera on an active scene object tagged "MainCamera".</summary>
        public static Camera main => EngineHost.Components<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        /// <summary>In front of the camera and inside its vertical and horizontal half-angles.</summary>
        internal bool Sees(Vector3 point)
        {
            Vector3 d = Quaternion.Inverse(transform.rotation) * (point - transform.position);
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return d.z > 0f && Mathf.Abs(d.y) <= d.z * tan && Mathf.Abs(d.x) <= d.z * tan * aspect;
        }
    }

    public sealed class Animator : Behaviour
    {
        [Serializable]
        private sealed class ClipEvent
        {
            public string state;
            public float time;
            public string functionName;
            public int intParameter;
        }

        [SerializeField]
        private List<ClipEvent> m_Events = new List<ClipEvent>();

        private readonly Dictionary<int, bool> m_Parameters = new Dictionary<int, bool>();
        private List<ClipEvent> m_Clip;
        private int m_Next;
        private float m_ClipTime;

        /// <summary>FNV-1a of the name: the same id in every run.</summary>
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char ch in name)
            {
                h = (h ^ ch) * 16777619;
            }
            return (int)h;
        }

        /// <summary>Turning a bool from false to true plays its clip.</summary>
        public void SetBool(int id, bool value)
        {
            bool was = GetBool(id);
            m_Parameters[id] = value;
            if (value && !was)
            {
                Play(id);
            }
        }

        public bool GetBool(int id) => m_Parameters.TryGetValue(id, out bool v) && v;

        public void ResetTrigger(int id) => m_Parameters[id] = false;

        /// <summary>All parameters back to false and the default clip from its start.</summary>
        public void Rebind()
        {
            m_Parameters.Clear();
            m_Clip = null;
            Play(null);
        }

        internal void AddEvent(string state, float time, string functionName, int intParameter) =>
            m_Events.Add(new ClipEvent { state = state, time = time, functionName = functionName, intParameter = intParameter });

        /// <summary>Replaces the playing clip with the state's clip; a state with no events is no clip.</summary>
        private void Play(int? state)
        {
            List<ClipEvent> clip = m_Events.Where(e => state == null ? e.state == null : e.state != null && StringToHash(e.state) == state)
                .OrderBy(e => e.time).ToList();
            if (clip.Count > 0)
            {
                m_Clip = clip;
                m_Next = 0;
                m_ClipTime = 0f;
            }
        }

        /// <summary>Moves the clip on and sends each event reached once, like Unity's animation events; the clip
        /// ends after its last event.</summary>
        internal void Advance(float dt)
        {
            List<ClipEvent> clip = m_Clip;
            if (clip == null)
            {
                return;
            }
            m_ClipTime += dt;
            while (m_Clip == clip && live && m_Next < clip.Count && clip[m_Next].time <= m_ClipTime + 1e-5f)
            {
                ClipEvent e = clip[m_Next++];
                if (!EngineHost.Broadcast(gameObject, e.functionName, e.intParameter))
                {
                    EngineHost.Log("error: AnimationEvent '" + e.functionName + "' has no receiver!");
                }
            }
            if (m_Clip == clip && m_Next >= clip.Count)
            {
                m_Clip = null;
            }
        }

        /// <summary>Enabling starts the default clip unless one is in the middle of playing.</summary>
        internal override void OnEngineEnable()
        {
            if (m_Clip == null)
            {
                Play(null);
            }
        }

        /// <summary>Deactivating the object clears the state (Unity's keepAnimatorStateOnDisable = false);
        /// disabling only the Animator pauses it.</summary>
        internal override void OnEngineDisable()
        {
            if (!gameObject.activeInHierarchy)
            {
                m_Parameters.Clear();
                m_Clip = null;
            }
        }
    }

    public sealed class AudioClip : Object
    {
        private AudioClip()
        {
        }

        /// <summary>A named clip (no samples are kept: clips are only logged).</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name };
    }

    public sealed class AudioListener : Behaviour
    {
        /// <summary>Master volume; 0 silences every source that does not ignore it.</summary>
        public static float volume { get; set; } = 1f;
    }

    public sealed class AudioSource : Behaviour
    {
        [field: SerializeField]
        public AudioClip clip { get; set; }

        [field: SerializeField]
        public bool mute { get; set; }

        [field: SerializeField]
        public bool loop { get; set; }

        [field: SerializeField]
        public bool ignoreListenerVolume { get; set; }

        /// <summary>True from Play (with a clip) until Stop or until the source is disabled.</summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (CanPlay() && clip != null)
            {
                isPlaying = true;
                Sound(clip);
            }
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null)
            {
                EngineHost.Log("error: PlayOneShot was called with a null AudioClip.");
            }
            else if (CanPlay())
            {
                Sound(clip);
            }
        }

        private bool CanPlay()
        {
            if (!isActiveAndEnabled)
            {
                EngineHost.Log("warning: Can not play a disabled audio source");
            }
            return isActiveAndEnabled;
        }

        private void Sound(AudioClip c)
        {
            if (!mute && (ignoreListenerVolume || AudioListener.volume > 0f))
            {
                EngineHost.Log("sound " + c.name);
            }
        }

        internal override void OnEngineDisable() => isPlaying = false;
    }
}
