/*
 * Plays a landing clip and freezes the object's body when it enters a trigger tagged Ground. The
 * audio pitch follows the game's time scale every frame.
 */
using UnityEngine;

public class Boxus : MonoBehaviour {
	public AudioClip grounded;
	AudioSource myAudioSource;

	// Use this for initialization
	void Start () {
		myAudioSource = GetComponent<AudioSource> ();
	}
	
	void Update () {
		myAudioSource.pitch = Time.timeScale;
	}

	void OnTriggerEnter2D(Collider2D coll){
		if (coll.tag == "Ground") {
			myAudioSource.Stop ();
			myAudioSource.PlayOneShot (grounded);
			Rigidbody2D myRigidbody = gameObject.GetComponent<Rigidbody2D> ();
			myRigidbody.gravityScale = 0;
			myRigidbody.velocity =new Vector2 (0, 0);
		}
	}
}
