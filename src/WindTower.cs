/*
 * Spins its object about local Z at ten degrees per second.
 */
using UnityEngine;

public class WindTower : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
        gameObject.transform.Rotate(Vector3.forward * 10f * Time.deltaTime);
	}
}
