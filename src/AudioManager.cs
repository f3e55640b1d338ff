/*
 * Plays four sounds through AudioSource fields set from outside, and Awake publishes the most
 * recently awakened instance through the static instance so other scripts can call it.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

	public AudioSource tapAudio;
	public AudioSource buzzAudio;
	public AudioSource winAudio;
	public AudioSource wheelSpinAudio;
	public static AudioManager instance {get;private set;}

	void Awake(){
		instance = this;
	}

	public void playTap(){
		tapAudio.Play();
	}

	public void playBuzz(){
		buzzAudio.Play();
	}

	public void playWin(){
		winAudio.Play();
	}

	public void playWheelSpinAudio(){
		wheelSpinAudio.Play();
	}
}
