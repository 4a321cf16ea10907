/*
 * Detects the player landing on Ground and plays a sound and the landing animation. Half a second
 * later it tells MainScript it is ready to start and disables itself.
 */
using UnityEngine;

public class GroundChecker : MonoBehaviour {
	AudioSource myAudioSource;
	public AudioClip PoofSound;
	public static bool ReadyToPlay; 
	public GameObject gameController;
	// Use this for initialization
	void Start () {
		myAudioSource = GetComponent<AudioSource> ();
		ReadyToPlay = false;
	}

	// Update is called once per frame
	void Update () {
	}

	void OnCollisionEnter2D(Collision2D coll){
		// Unity still sends collision messages to disabled components, so the enabled check keeps
		// later landings from retriggering.
		if (enabled && coll.gameObject.tag == "Ground") {
			myAudioSource.Stop ();
			myAudioSource.PlayOneShot (PoofSound);
			GetComponent<Animator> ().SetBool ("Grounded", true);
			Invoke("ReadyTrigger", 0.5f);
		}
	}

	void ReadyTrigger(){
		gameController.GetComponent<MainScript>().ReadyToStart ();
		CancelInvoke ("ReadyTrigger");
		gameObject.GetComponent<GroundChecker> ().enabled = false;
	}
}
