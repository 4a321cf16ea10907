/*
 * Each physics step keeps this wall 16 pixels past the screen's right edge and sets its height
 * from the screen height.
 */
using UnityEngine;

public class RightScreenWall : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	void FixedUpdate () {
		transform.position = new Vector2 (Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width+16, 0f)).x, 0);
		transform.localScale = new Vector3 (1, Camera.main.ScreenToWorldPoint(new Vector3 (0f, Screen.height*2+40, 0f)).y, 1);
	}
}
