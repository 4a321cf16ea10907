using UnityEngine;

/// <summary>
/// Sways its object side to side along a sine around where it started, so the spawner drops things
/// at changing x.
/// </summary>
public class SinMovement : MonoBehaviour {
	public float speed = 1f;
	public float magnitude = 1f;
	Vector3 startPosition;

	void Start () {
		startPosition = transform.position;
	}

	void FixedUpdate () {
		transform.position = startPosition + Vector3.right * Mathf.Sin (Time.time * speed) * magnitude;
	}
}
