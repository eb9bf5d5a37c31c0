// Stand-in for the Unity engine: Animator with clips and their events, sound sources and clips, particle systems.
using System.Linq;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public int intParameter;
    }

    public class AnimationClip : Object
    {
        public float length;
        public bool isLooping;
        public AnimationEvent[] events = new AnimationEvent[0];
        public AnimationClip() { }
        public AnimationClip(string name) { m_Name = name; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    /// <summary>Plays one clip at a time; while enabled and active it advances each frame and sends the events it passes.</summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        internal AnimationClip m_Clip;
        internal float m_Time;
        bool m_Fresh, m_Done;
        int m_Serial;

        /// <summary>
        /// The layer argument is ignored, and the state is found by a clip's name among the
        /// controller's clips, not among Unity's states on a layer.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            AnimationClip clip = runtimeAnimatorController == null ? null
                : runtimeAnimatorController.animationClips.FirstOrDefault(c => c != null && c.name == stateName);
            if (clip == null) { Debug.LogWarning("Animator.Play: State could not be found: " + stateName); return; }
            if (clip == m_Clip && float.IsNegativeInfinity(normalizedTime)) return;
            m_Clip = clip;
            m_Time = float.IsNegativeInfinity(normalizedTime) ? 0 : normalizedTime * clip.length;
            m_Fresh = true; m_Done = false; m_Serial++;
        }

        /// <summary>
        /// Moves the time and sends passed events only; unlike Unity's Animator, nothing on the
        /// object is posed from the clip.
        /// </summary>
        internal void Advance(float dt)
        {
            AnimationClip clip = m_Clip;
            if (clip == null || m_Done) return;
            int serial = m_Serial;
            float t0 = m_Time, t1 = t0 + dt, len = clip.length;
            while (true)
            {
                bool end = t1 >= len;
                float upto = end ? len : t1;
                m_Time = upto;
                foreach (AnimationEvent e in clip.events.OrderBy(e => e.time).ToArray())
                {
                    if (!(m_Fresh ? e.time >= t0 : e.time > t0) || e.time > upto) continue;
                    Engine.Send(gameObject, e.functionName, e.intParameter, true, true);
                    if (serial != m_Serial || !this || !enabled || !gameObject.activeInHierarchy) return;
                }
                m_Fresh = false;
                if (!end) return;
                if (!clip.isLooping || len <= 0) { m_Done = true; return; }
                t1 -= len; t0 = 0; m_Fresh = true; m_Time = 0;
            }
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { m_Name = name; }
    }

    /// <summary>Plays nothing aloud: it prints "Sound: name" and keeps what plays, for the host to show.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        bool m_Paused;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            m_Paused = false;
            // Unlike Unity, isPlaying stays true after a clip that does not loop would end, until
            // Stop or Pause; loop is never read.
            isPlaying = clip != null;
            if (clip != null) Engine.Output("Sound: " + clip.name);
        }
        public void PlayOneShot(AudioClip oneShot) { if (oneShot != null) Engine.Output("Sound: " + oneShot.name); }
        public void Stop() { isPlaying = m_Paused = false; }
        public void Pause() { if (isPlaying) { isPlaying = false; m_Paused = true; } }
        public void UnPause() { if (m_Paused) { isPlaying = true; m_Paused = false; } }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Emits no particles, unlike Unity.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
