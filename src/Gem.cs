/*
 * A gem falls with its gravity scaled by the controller's Hardness, which is read once in Start.
 * It stops on touching Ground and then destroys itself after a random delay chosen by spawnState.
 */
using UnityEngine;

public class Gem : MonoBehaviour {
	Rigidbody2D myRigidbody;
	public float timeToDestroy=0.5f;
	public string spawnState;
	private GameObject gameController;
	// Use this for initialization
	void Start () {
		gameController = GameObject.Find ("_GameController");
		myRigidbody = GetComponent<Rigidbody2D> ();
		myRigidbody.gravityScale = myRigidbody.gravityScale*gameController.GetComponent<MainScript>().Hardness;
	}

	void OnTriggerEnter2D(Collider2D coll) {
		if (coll.tag == "Ground") {
			myRigidbody.gravityScale = 0;
			myRigidbody.velocity = new Vector3 (0f, 0f, 0f);
			// Gems dropped by rocks stay for 2 to 2 + timeToDestroy seconds, while spawned gems
			// vanish within 0.2 to timeToDestroy seconds.
			if (spawnState == "Droped") {
				Destroy (gameObject, Random.Range (2f, timeToDestroy + 2f));
			}
			if (spawnState == "Spawned") {
				Destroy(gameObject, Random.Range(0.2f,timeToDestroy));
			}
		}
	}
}
