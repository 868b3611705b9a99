/*
 * Plays one-shot sound effects chosen by AudioSingletonEnum from an inspector-filled list, and
 * follows application pause state. InitService only checks the list and logs warnings; it never
 * throws or edits the list. The checks are duplicate ids, enum values with no entry, and entries
 * with no clip. On resume, OnApplicationPause leaves audio paused while GameplayManager reports a
 * pause. PlaySound and PlaySoundLoop scan the whole list on each call and do no caching.
 */
using KHD;
using System;

using QuameVio.Audio;
using QuameVio.Framework;

using UnityEngine;

/// <summary>
/// Serializable so Unity can edit the array of these pairs in the inspector.
/// </summary>
[Serializable]
public class AudioSingletonData 
{
    public AudioSingletonEnum m_id;
    public AudioClip m_clip;
}

public class AudioService : MonoBehaviour, AutoInitService
{
    public AudioSingletonData[] m_audioList;

    public void InitService(ServiceLocator serviceLocator) 
    {
        IsPaused = false;

        // Each entry counts every entry with its id, itself included. An id listed twice is warned
        // about twice, once per copy.
        foreach (AudioSingletonData a in m_audioList)
        {
            int count = 0;
            foreach (AudioSingletonData b in m_audioList)
            {
                if (a.m_id == b.m_id)
                {
                    ++count;
                }
            }

            if(count > 1)
            {
                Debug.LogWarning("[" + Time.time + "] - " + GetType() + "::Start() - AudioSingletonData list contains a duplicate entry for - " + a.m_id);
            }
        }

        //Check to make sure all enums are accounted for...
        foreach ( AudioSingletonEnum enumVal in Enum.GetValues(typeof(AudioSingletonEnum)) )
        {
            // Warns once for each enum value that has no entry in the list.
            bool foundID = false;
            foreach (AudioSingletonData b in m_audioList)
            {
                if (b.m_id == enumVal)
                {
                    foundID = true;
                }
            }
            if (foundID == false)
            {
                Debug.LogWarning("[" + Time.time + "] - " + GetType() + "::Start() - AudioSingletonData is missing a define for value - " + enumVal);
            }
        }

        //Check for null references
        foreach ( AudioSingletonData audioData in m_audioList )
        {
            // EMPTY_SILENT may have a null clip, because PlaySound returns early for it.
            if (audioData.m_clip == null && audioData.m_id != AudioSingletonEnum.EMPTY_SILENT)
            {
                Debug.LogWarning("[" + Time.time + "] - " + GetType() + "::Start() - AudioSingletonData hs a null reference - " + audioData.m_id);
            }
        }
    }

    /// <summary>
    /// Holds the last value OnApplicationPause received, and is set to false in InitService.
    /// </summary>
    public bool IsPaused { get; private set; }

    void OnApplicationPause( bool paused )
    {
        IsPaused = paused;
        if (paused)
        {
            AudioManager.PauseAudio(new AudioChannel[0]);
        }
        else
        {
            bool doUnpause = true;
            // A gameplay pause wins over the app resuming, so audio stays paused until gameplay
            // resumes it.
            if (GameplayManager.instance != null && GameplayManager.instance.isPaused)
            {
                doUnpause = false;
            }

            if (doUnpause)
            {
                AudioManager.UnpauseAudio();
            }
        }
    }

    public void PlaySound(AudioSingletonEnum whichOne)
    {
        if (whichOne == AudioSingletonEnum.EMPTY_SILENT)
        {
            return;
        }

        bool found = false;
        // The loop has no break, so if an id is listed twice, each matching clip plays.
        foreach( AudioSingletonData a in m_audioList )
        {
            if( a.m_id == whichOne )
            {
                if( a.m_clip != null )
                {
                    AudioManager.PlayOneShot(a.m_clip);
                }
                else
                {
                    Debug.LogError("[" + Time.time + "] - " + GetType() + "::PlaySound() - AudioSingletonData hs a null reference - " + a.m_id);
                }
                found = true;
            }
        }

        if (!found)
        {
            Debug.LogError("[" + Time.time + "] - " + GetType() + "::PlaySound() - Did not find resource with id - " + whichOne );
        }
    }

    /// <summary>
    /// Returns the source of the first matching entry whose PlayOneShot succeeds. It returns null
    /// when audio is disabled, when no entry matches, or when every matching play fails.
    /// </summary>
    public ManagedAudioSource PlaySoundLoop(AudioSingletonEnum whichOne)
    {
        if (whichOne == AudioSingletonEnum.EMPTY_SILENT)
        {
            // Only logs; the lookup below still runs for EMPTY_SILENT.
            Debug.LogError("[" + Time.time + "] - " + GetType() + "::PlaySoundLoop() - AudioSingletonEnum.EMPTY_SILENT be used in PlaySoundLoop()");
        }

        ManagedAudioSource source;
        
        if (!AudioManager.audioDisabled)
        {
            foreach (AudioSingletonData a in m_audioList)
            {
                if (a.m_id == whichOne)
                {
                    if (AudioManager.PlayOneShot(a.m_clip, AudioChannel.DEFAULT, out source))
                    {
                        return source;
                    }
                }
            }

            // Reached both when no entry matches and when every matching PlayOneShot returned
            // false.
            Debug.LogWarning("[" + Time.time + "] - " + GetType() + "::PlaySound() - Did not find resource with id - " + whichOne);

            return null;
        }
        else
        {
            return null;
        }
    }
}
