/*
 * Runs the player sideways at a constant speed, reverses direction on a tap or on touching a wall,
 * and kills the player on touching a rock. Update turns the facing flag into directionX, which
 * FixedUpdate applies as horizontal velocity.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour {
	Rigidbody2D rb;
	Animator PlayerAnim;
	public float velocityX = 10f;
	public float velocityY;

	AudioSource audSource;


	bool RunToTheRight;//true if run to the right side
	bool isWall;
	bool PlayerIsDead;
	bool Fall;
	int directionX;
	// Use this for initialization
	void Start () {
		rb = GetComponent<Rigidbody2D> ();
		PlayerAnim = GetComponent<Animator> ();
		audSource = GetComponent<AudioSource> ();
	}

	void FixedUpdate () {
		if (!PlayerIsDead) {
			rb.velocity = new Vector2 (velocityX * directionX, rb.velocity.y);
		} else {
			if(Fall){
				rb.velocity = new Vector2 (0, -4f);
			}
		}
	}

	void Update(){
		PlayerAnim.SetFloat ("VelocityX", Mathf.Abs(rb.velocity.x));
		if (Input.GetMouseButtonDown(0)) {
			// Taps are ignored inside a wall trigger, because the wall has already flipped the
			// player and a second flip would turn it back toward the wall.
			if (!isWall) if(!PlayerIsDead) FlipPlayer ();
		}

		if (RunToTheRight) {
			directionX = 1;
		} else {
			directionX = -1;
		}
	}

	void FlipPlayer(){
		Vector3 tempScale = transform.localScale;
		transform.localScale = new Vector3 (tempScale.x * -1, tempScale.y);
		RunToTheRight =!(RunToTheRight);
	}

	void OnTriggerEnter2D(Collider2D coll) {
		if (coll.tag == "Wall") {
			FlipPlayer ();
			isWall = true;
		}

		if (coll.tag == "Rock") {
			if (!PlayerIsDead) {
				PlayerDeath ();
			}
		}
	}

	void OnTriggerExit2D(Collider2D coll) {
		if (coll.tag == "Wall") {
			isWall = false;
		}
	}
	void PlayerDeath(){
		PlayerAnim.SetBool ("Dead", true);
		audSource.Play ();
		rb.velocity = new Vector2 (0, 0f);
		// GetComponentInChildren also searches this object, so this disables the first collider it
		// finds.
		gameObject.GetComponentInChildren<Collider2D>().enabled=false;
		PlayerIsDead = true;
		Debug.Log ("Dead");
		// After two seconds GoFall sets Fall and reloads the first scene.
		Invoke ("GoFall", 2f);
	}

	void GoFall(){
		Fall = true;
		Application.LoadLevel (0);
	}
}
