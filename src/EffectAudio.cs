using UnityEngine;  //Requires this to work with Unity


public class EffectAudio : MonoBehaviour {
    public AudioClip audioClip;
    public EffectAudio(){

    }

    // Use this for initialization
    void Start () {
        // Relies on an AudioUtil having already run Start, because the shared player is set there.
        AudioUtil.PlayAudio (audioClip);
	}
	

}
