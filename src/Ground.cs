/*
 * Stops falling objects that enter this trigger. Rocks also lose gravity, switch their Animator to
 * the broken state and lose their circle collider, while objects tagged Boxus are only stopped.
 */
using UnityEngine;

public class Ground : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {

	}
	void OnTriggerEnter2D(Collider2D coll){
		if (coll.tag == "Rock") {
			Rigidbody2D myRigidbody = coll.GetComponent<Rigidbody2D> ();
			myRigidbody.gravityScale = 0;
			myRigidbody.velocity = new Vector2 (0, 0);
			coll.GetComponent<Animator> ().SetBool ("Breaked", true);
			coll.GetComponent<CircleCollider2D> ().enabled = false;
		}
		if(coll.tag=="Boxus"){
			Rigidbody2D myRigidbody = coll.GetComponent<Rigidbody2D> ();
			myRigidbody.gravityScale = 0;
			myRigidbody.velocity = new Vector2 (0, 0);
		}
	}
}
