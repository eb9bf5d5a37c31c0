/*
 * Plays the game's sounds on two AudioSources of its own object: one looping music source and one
 * for effects. Each TypeSound is the AudioClip Resources/Sounds/<member name>, loaded once.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A singleton kept across scene loads. GetInstance creates the object, adds this component and
/// runs startClass, so the sources and the clip cache exist only after that first call. Every later
/// call goes through them. A music call swaps the clip on the looping source, while effects from
/// PlayOneShot overlap each other and leave the music alone.
/// </summary>
public class SSoundManager : MonoBehaviour
{
    private const string m_SoundsPath = "Sounds/";

    private AudioSource m_Music;
    private AudioSource m_Effects;
    private Dictionary<TypeSound, AudioClip> m_Clips;

    private static SSoundManager instance = null;

    public static SSoundManager GetInstance()
    {
        if (instance == null)
        {
            GameObject Me = new GameObject("SSoundManager");
            DontDestroyOnLoad(Me);
            instance = Me.AddComponent<SSoundManager>();
            instance.startClass();
        }
        return instance;
    }

    private void startClass()
    {
        m_Music = gameObject.AddComponent<AudioSource>();
        m_Music.loop = true;
        m_Effects = gameObject.AddComponent<AudioSource>();
        m_Clips = new Dictionary<TypeSound, AudioClip>();
    }

    private AudioClip getClip(TypeSound sound)
    {
        AudioClip clip;
        // The result of Resources.Load is cached even when no file matches, so a missing sound is
        // stored as null and is never looked up again.
        if (!m_Clips.TryGetValue(sound, out clip))
        {
            clip = Resources.Load<AudioClip>(m_SoundsPath + sound.ToString());
            m_Clips[sound] = clip;
        }
        return clip;
    }

    public void playMusic(TypeSound sound)
    {
        // Assigning the clip and calling Play starts the music from the beginning, even when the
        // same sound is already playing.
        m_Music.clip = getClip(sound);
        m_Music.Play();
    }

    public void playSoundFX(TypeSound sound)
    {
        m_Effects.PlayOneShot(getClip(sound));
    }

    public void stopMusic()
    {
        m_Music.Stop();
    }

    public void pauseMusic()
    {
        m_Music.Pause();
    }

    public void resumeMusic()
    {
        m_Music.UnPause();
    }
}
