// Plain stand-in for the Unity engine that lets the project's code run: audio, animation, particles and video
// record what is played (nothing is heard or drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        AudioClip m_Clip;
        bool m_Mute;
        [NonSerialized] readonly List<AudioClip> m_Played = new List<AudioClip>();
        [NonSerialized] bool m_IsPlaying;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public bool mute { get => m_Mute; set => m_Mute = value; }

        // Host-facing recorders: every Play of the clip and every PlayOneShot, in order.
        public List<AudioClip> played => m_Played;
        public bool isPlaying => m_IsPlaying;

        // As in Unity, a disabled or inactive source plays nothing.
        public void Play()
        {
            if (!isActiveAndEnabled || m_Clip is null) return;
            m_Played.Add(m_Clip);
            m_IsPlaying = true;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (!isActiveAndEnabled || clip is null) return;
            m_Played.Add(clip);
        }

        public void Stop() => m_IsPlaying = false;

        void OnDisable() => m_IsPlaying = false;
    }

    public sealed class Animator : Behaviour
    {
        [NonSerialized] readonly List<string> m_Played = new List<string>();

        // Host-facing recorder: the states passed to Play and CrossFade, in order.
        public List<string> played => m_Played;

        public void Play(string stateName) => m_Played.Add(stateName);
        public void CrossFade(string stateName, float normalizedTransitionDuration) => m_Played.Add(stateName);
    }

    public sealed class ParticleSystem : Component
    {
        [NonSerialized] bool m_IsPlaying;

        public bool isPlaying => m_IsPlaying;

        // Plays this system and the ones below it, as Unity does by default.
        public void Play()
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.m_IsPlaying = true;
        }
    }
}

namespace UnityEngine.Video
{
    // Prepare completes on the next frame; a played video ends (loopPointReached) after 3 s of game time.
    public sealed class VideoPlayer : Behaviour
    {
        const double PlayLength = 3.0;

        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler loopPointReached;
        public event EventHandler prepareCompleted;

        RenderTexture m_TargetTexture;
        [NonSerialized] bool m_IsPlaying, m_IsPrepared;
        [NonSerialized] int m_PrepareFrame = -1;
        [NonSerialized] double m_EndTime;

        public RenderTexture targetTexture => m_TargetTexture ?? (m_TargetTexture = new RenderTexture { name = name });
        public bool isPlaying => m_IsPlaying;
        public bool isPrepared => m_IsPrepared;

        public void Prepare()
        {
            if (m_IsPrepared || m_PrepareFrame >= 0) return;
            m_PrepareFrame = Engine.frame + 1;
            Track();
        }

        public void Play()
        {
            m_IsPlaying = true;
            m_IsPrepared = true;
            m_EndTime = Engine.time + PlayLength;
            Track();
        }

        public void Stop()
        {
            m_IsPlaying = false;
            m_IsPrepared = false;
            m_PrepareFrame = -1;
        }

        void Track()
        {
            if (!Engine.videos.Contains(this)) Engine.videos.Add(this);
        }

        internal void Tick()
        {
            if (m_PrepareFrame >= 0 && Engine.frame >= m_PrepareFrame)
            {
                m_PrepareFrame = -1;
                m_IsPrepared = true;
                Raise(prepareCompleted);
            }
            if (m_IsPlaying && Engine.time >= m_EndTime - Engine.Epsilon)
            {
                m_IsPlaying = false;
                Raise(loopPointReached);
            }
        }

        void Raise(EventHandler handler)
        {
            try { handler?.Invoke(this); }
            catch (Exception e) { Debug.LogError(e); }
        }
    }
}
