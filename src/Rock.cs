/*
 * A falling rock whose starting speed and gravity scale with the screen's aspect ratio and the
 * controller's Hardness. On hitting Ground it stops, plays its break animation and may drop a gem.
 * FixedUpdate destroys it once the Animator reaches the Destroy state.
 */
using UnityEngine;

public class Rock : MonoBehaviour {
	Animator myAnimator;
	Rigidbody2D myRigidbody;
	public float gravityScale = 0.2f , velocityRange = 2f;
	AudioSource myAudioSource;
	GameObject gameController;
	public GameObject gem;
	public AudioClip gemDropSound;
	// Use this for initialization
	void Start () {
		gameController = GameObject.Find ("_GameController");
		myAudioSource = GetComponent<AudioSource>();
		myAnimator = GetComponent<Animator> ();
		myRigidbody = GetComponent<Rigidbody2D> ();
		// The factor 4/3 * width/height is 1 on a 3:4 portrait screen. On a 9:16 screen with
		// Hardness 1 it is 0.75, so a velocityRange of 2 becomes 1.5.
		velocityRange = velocityRange * 4 / 3 * Screen.width / Screen.height*gameController.GetComponent<MainScript>().Hardness;
		gravityScale = gravityScale * 4 / 3 * Screen.width / Screen.height*gameController.GetComponent<MainScript>().Hardness;
		myRigidbody.gravityScale =  gravityScale;
		myRigidbody.velocity = (Vector2.up * -1) * Random.Range (0f, velocityRange);
	}
	
	void FixedUpdate () {
		myAudioSource.pitch = Time.timeScale;
		if (myAnimator.GetCurrentAnimatorStateInfo (0).IsName ("Destroy")) {
			Destroy (this.gameObject);
		}
	}
	void OnTriggerEnter2D(Collider2D coll){
		if (coll.tag == "Ground") {
			myAudioSource.Play ();
			myRigidbody.gravityScale = 0;
			myRigidbody.velocity = new Vector3 (0f, 0f, 0f);
			myAnimator.SetBool ("Breaked", true);
			GetComponent<CircleCollider2D> ().enabled = false;
			int dropRoll = gameController.GetComponent<MainScript> ().Roll (100);
			// Roll(100) returns 1 to 100, so a gem drops with a 5 percent chance, and only from
			// rocks inside a horizontal band that widens with the aspect ratio.
			if (dropRoll > 0 && dropRoll <= 5) {
				if (Mathf.Abs (transform.position.x) < 2.9333334f * Screen.width / Screen.height) {
					GameObject droppedGem = Instantiate (gem, new Vector3 (transform.position.x, -3.679f, transform.position.z), Quaternion.identity);
					droppedGem.GetComponent<Gem> ().spawnState = "Droped";
					droppedGem.GetComponent<AudioSource> ().PlayOneShot (gemDropSound);
				}
			}
		}
	}
}
