// Stand-in for Unity's AudioSource, AudioClip and audio mixer: they keep their state and play no sound.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A placeholder clip: a name, no samples.</summary>
    public class AudioClip : Object
    {
        public float length
        {
            get { return 0f; }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool loop;
        public bool playOnAwake = true;
        public float volume = 1f;
        public float pitch = 1f;
        public UnityEngine.Audio.AudioMixerGroup outputAudioMixerGroup;

        [NonSerialized]
        bool _playing;
        [NonSerialized]
        bool _paused;

        /// <summary>True from Play() until Stop() (or Pause(), or the source is disabled): clips have no length, so nothing ends by itself.</summary>
        public bool isPlaying
        {
            get { return _playing; }
        }

        /// <summary>Stand-in member: the clips played with PlayOneShot by any source, in order, marked when muted; the host empties it as it shows them.</summary>
        public static readonly List<string> OneShots = new List<string>();

        public void Play()
        {
            _playing = true;
            _paused = false;
        }

        public void Stop()
        {
            _playing = false;
            _paused = false;
        }

        public void Pause()
        {
            if (_playing)
            {
                _playing = false;
                _paused = true;
            }
        }

        public void UnPause()
        {
            if (_paused)
            {
                _playing = true;
                _paused = false;
            }
        }

        public void PlayOneShot(AudioClip p_clip, float p_volumeScale = 1f)
        {
            if (p_clip == null)
            {
                Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
                return;
            }
            OneShots.Add(p_clip.name + (mute ? " (muted)" : string.Empty));
        }

        void OnEnable()
        {
            if (playOnAwake && clip != null)
            {
                Play();
            }
        }

        void OnDisable()
        {
            _playing = false;
            _paused = false;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
    }

    public class AudioMixerGroup : Object
    {
    }
}
