/*
 * Exposes static calls that forward playback and volume settings to one AudioPlayer component,
 * which Start finds on this game object and keeps in a shared static field.
 */
using UnityEngine;  //Requires this to work with Unity


public class AudioUtil : MonoBehaviour {
    static AudioPlayer music;

    void Update () {
	
    }
	
    void Start () {
        // Until some Start has run, music is null and every static call throws; each later Start
        // replaces the shared player.
        music = this.GetComponent ("AudioPlayer") as AudioPlayer;
    }

    /// <summary>
    /// Always plays at volume 1 of the effect volume.
    /// </summary>
    public static void PlayAudio(string audioName) {
        music.PlayAudio (audioName, 1);
    }

    public static void PlayAudio(AudioClip audioClip) {
        music.PlayAudio (audioClip, 1);
    }

    public static void PlaySound(string audioName) {
        music.PlaySound (audioName);
    }

    public static void PlayVoiceAudio(string audioName) {
        music.PlayVoiceAudio (audioName);
    }

    public static void setVoice(float voice) {
        music.voiceVolume = voice;
    }

    public static void setSound(float sound) {
        music.soundVolume = sound;
        music.UpdateSoundVolume ();
    }

    public static void setAudio(float audio) {
        music.audioVolume = audio;
    }


}
