/*
 * Plays a fall sound through PlayerParams when this body collides while its Rigidbody is
 * non-kinematic, at most once per 0.1 seconds.
 */
using UnityEngine;

public class PlayerFall : MonoBehaviour {
	private GameObject gameScripts;
	private float delayTime;

	private void Start() {
		gameScripts = GameObject.FindGameObjectWithTag("Scripts");
	}

	private void Update() {
		if(delayTime > 0) {
			delayTime -= 1 * Time.deltaTime;
		}
	} 

	private void OnCollisionEnter(Collision collision) {
		if(GetComponent<Rigidbody>().isKinematic == false && delayTime <= 0) {
			delayTime = 0.1f;
			gameScripts.GetComponent<PlayerParams>().FallSound();
		}
	}
}
