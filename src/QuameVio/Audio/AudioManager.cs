using System;
using System.Collections.Generic;
using UnityEngine;

namespace QuameVio.Audio
{
    /// <summary>
    /// Plays sound effects on channels of audio sources. The sources live on one object kept
    /// across scenes, made when the first sound plays; each channel gets up to its number of
    /// voices. While audioDisabled is set no effect starts.
    /// </summary>
    public static class AudioManager
    {
        private static GameObject s_host;
        private static readonly Dictionary<int, List<ManagedAudioSource>> s_channels = new Dictionary<int, List<ManagedAudioSource>>();
        private static readonly List<ManagedAudioSource> s_paused = new List<ManagedAudioSource>();

        public static bool audioDisabled { get; set; }

        public static void PlayOneShot(AudioClip clip)
        {
            ManagedAudioSource source;
            PlayOneShot(clip, AudioChannel.DEFAULT, out source);
        }

        /// <summary>
        /// Plays the clip once on a silent voice of the channel. Returns false, with no source,
        /// when audio is disabled, the clip is missing or every voice of the channel is busy.
        /// </summary>
        public static bool PlayOneShot(AudioClip clip, AudioChannel channel, out ManagedAudioSource source)
        {
            source = null;
            if (audioDisabled || clip == null)
            {
                return false;
            }

            source = FreeVoice(channel);
            if (source == null)
            {
                return false;
            }

            source.m_source.clip = clip;
            source.m_source.loop = false;
            source.m_source.Play();
            return true;
        }

        /// <summary>
        /// Pauses every playing voice except those of the given channels, until UnpauseAudio.
        /// </summary>
        public static void PauseAudio(AudioChannel[] except)
        {
            foreach (KeyValuePair<int, List<ManagedAudioSource>> channel in s_channels)
            {
                if (Array.Exists(except, c => c.id == channel.Key))
                {
                    continue;
                }

                foreach (ManagedAudioSource voice in channel.Value)
                {
                    if (voice.isPlaying)
                    {
                        voice.m_source.Pause();
                        s_paused.Add(voice);
                    }
                }
            }
        }

        public static void UnpauseAudio()
        {
            foreach (ManagedAudioSource voice in s_paused)
            {
                voice.m_source.UnPause();
            }
            s_paused.Clear();
        }

        /// <summary>
        /// A voice of the channel that is neither playing nor paused, made if the channel has
        /// fewer voices than it may; null when all are busy.
        /// </summary>
        private static ManagedAudioSource FreeVoice(AudioChannel channel)
        {
            if (s_host == null)
            {
                s_host = new GameObject("AudioManager");
                UnityEngine.Object.DontDestroyOnLoad(s_host);
            }

            List<ManagedAudioSource> voices;
            if (!s_channels.TryGetValue(channel.id, out voices))
            {
                voices = new List<ManagedAudioSource>();
                s_channels[channel.id] = voices;
            }

            foreach (ManagedAudioSource voice in voices)
            {
                if (!voice.isPlaying && !s_paused.Contains(voice))
                {
                    return voice;
                }
            }

            if (voices.Count >= channel.voices)
            {
                return null;
            }

            GameObject voiceObject = new GameObject(channel.name);
            voiceObject.transform.parent = s_host.transform;
            ManagedAudioSource made = new ManagedAudioSource(voiceObject.AddComponent<AudioSource>());
            voices.Add(made);
            return made;
        }
    }
}
