/*
 * Plays one-shot effects, a looping background track and voice clips from a single persistent
 * GameObject, each with its own volume. Awake loads the three volumes from PlayerPrefs, storing 1
 * for any key not yet saved. Effects and voices each get a new AudioSource that WaitDestroyAudio
 * removes when the clip ends, while the loop reuses the one Sound source.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioPlayer : MonoBehaviour

{

    static AudioPlayer m_audioPlayer = null;

    GameObject audioObj;

    private AudioSource Sound;

    public float audioVolume = 1f;

    public float soundVolume = 1f;

    public float voiceVolume = 1f;

    public static AudioPlayer Builder()
    {
        if (m_audioPlayer == null)
        {
            // AddComponent runs Awake immediately, so the volumes are loaded before the instance
            // is returned.
            m_audioPlayer = new GameObject("AudioPlayer").AddComponent<AudioPlayer>();
            DontDestroyOnLoad(m_audioPlayer.gameObject);
        }
        return m_audioPlayer;
    }

    void Awake()
    {
        // Without any AudioListener nothing is heard, so one is added here only if the scene has
        // none.
        AudioListener _hostAudio = FindObjectOfType<AudioListener>();
        if (_hostAudio == null)
        {
            gameObject.AddComponent<AudioListener>();
        }
        audioObj = this.gameObject;
        Sound = audioObj.AddComponent<AudioSource>();
        // -1 marks a key not yet saved, and the default 1 is stored so later reads find it.
        // EffectValue feeds audioVolume, MusicValue feeds soundVolume, and SpeakValue feeds
        // voiceVolume.
        if (PlayerPrefs.GetFloat("EffectValue", -1) == -1)
        {
            PlayerPrefs.SetFloat("EffectValue", audioVolume);
        }
        audioVolume = PlayerPrefs.GetFloat("EffectValue");
        if (PlayerPrefs.GetFloat("MusicValue", -1) == -1)
        {
            PlayerPrefs.SetFloat("MusicValue", soundVolume);
        }
        soundVolume = PlayerPrefs.GetFloat("MusicValue");
        if (PlayerPrefs.GetFloat("SpeakValue", -1) == -1)
        {
            PlayerPrefs.SetFloat("SpeakValue", voiceVolume);
        }
        voiceVolume = PlayerPrefs.GetFloat("SpeakValue");
    }

    public void PlayAudio(string audioName, float volume = 1.0f)
    {
        PlayAudio(ResourcesManager.Load<AudioClip>(audioName), volume);
    }

    public void PlayAudio(AudioClip audioClip, float volume = 1.0f)
    {
        AudioSource audioPlayer = audioObj.AddComponent<AudioSource>();
        audioPlayer.clip = audioClip;
        // Final volume is the effect setting times the per-call factor, e.g. 0.8 × 0.5 = 0.4.
        // Later changes to audioVolume do not reach sources already playing.
        audioPlayer.volume = audioVolume;
        audioPlayer.volume *= volume;
        audioPlayer.Play();

        CoroutineManager.CreateCoroutine(CoroutineManagerType.AUDIO, WaitDestroyAudio(audioPlayer.clip.length, audioPlayer));
    }

    public void PlaySound(string audioName)
    {
        Sound.clip = ResourcesManager.Load<AudioClip>(audioName);
        Sound.loop = true;
        Sound.volume = soundVolume;
        Sound.Play();
    }

    public void StopSound()
    {
        Sound.Stop();
    }

    /// <summary>
    /// Applies soundVolume to the loop in place; the caller sets soundVolume first.
    /// </summary>
    public void UpdateSoundVolume()
    {
        if (Sound != null)
        {
            Sound.volume = soundVolume;
        }
    }

    public void PlayVoiceAudio(string audioName)
    {
        AudioSource voicePlayer = this.audioObj.AddComponent<AudioSource>();
        voicePlayer.clip = (AudioClip)Resources.Load(audioName, typeof(AudioClip));
        voicePlayer.volume = voiceVolume;
        voicePlayer.Play();

        CoroutineManager.CreateCoroutine(CoroutineManagerType.AUDIO, WaitDestroyAudio(voicePlayer.clip.length, voicePlayer));
    }

    /// <summary>
    /// Removes only the AudioSource component, not the GameObject. WaitForSeconds runs on scaled
    /// time, so a time scale of 0 keeps the source until time resumes.
    /// </summary>
    public IEnumerator WaitDestroyAudio(float time, AudioSource audioSource)
    {
        yield return new WaitForSeconds(time);
        Destroy(audioSource);
        yield break;
    }
}
