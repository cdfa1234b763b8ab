/*
 * Keeps one music player alive across scene loads; later copies destroy themselves, and the first
 * starts playing.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroundMusic : MonoBehaviour {
	public static BackgroundMusic instance;
	public AudioSource audio;

	void Awake() {
		if (instance != null) {
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start() {
		audio.Play();
	}
	
}
