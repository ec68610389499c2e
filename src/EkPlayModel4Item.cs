/*
 * Writes a message to the Unity console from each 2D trigger and collision callback on its
 * GameObject, changing no state.
 */
using UnityEngine;

public class EkPlayModel4Item : MonoBehaviour {
	public EkPlayModel4Item () {
	}

	void OnTriggerEnter2D(Collider2D other) {
		Debug.Log ("OnTriggerEnter2D");
	}

	void OnTriggerStay2D(Collider2D other) {
		Debug.Log ("OnTriggerStay2D");
	}

	void OnTriggerExit2D(Collider2D other) {
		Debug.Log ("OnTriggerExit2D");
	}

	void OnCollisionEnter2D(Collision2D coll){
		Debug.Log ("OnCollisionEnter2D");
	}

	void OnCollisionStay2D(Collision2D coll){
		Debug.Log ("OnCollisionEnter2D");
	}

	void OnCollisionExit2D(Collision2D coll){
		Debug.Log ("OnCollisionEnter2D");
	}
}
