/*
 * Moves a machine part between its start position and 0.54 units below it at one unit per second.
 * It begins after a random 0 to 2 second delay and plays whoosh at each end. GetHit lowers hp from
 * 100; once hp is at or below zero while operating, the part stops, calls PartDestroy on machine
 * and shows smoke.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MachinePart : MonoBehaviour
{
	public GameObject machine;
	public GameObject smoke;

	private float hp = 100;

	private Vector3 pos1;
	private Vector3 pos2;

	private bool isOperating;
	private bool moveToPos1;

	public AudioClip whoosh;

	// Start is called before the first frame update
	void Start()
	{
		pos1 = transform.localPosition;
		pos2 = transform.localPosition + new Vector3(0, -0.54f, 0);

		StartCoroutine(StartMachine());
	}

	// Update is called once per frame
	void Update()
	{
		if(isOperating == true){
			if(moveToPos1 == true){
				transform.localPosition = Vector3.MoveTowards(transform.localPosition, pos1, 1 * Time.deltaTime);
				if(transform.localPosition == pos1){
					GetComponent<AudioSource>().PlayOneShot(whoosh, 4f);
					moveToPos1 = false;
				}
			}

			if(moveToPos1 == false){
				transform.localPosition = Vector3.MoveTowards(transform.localPosition, pos2, 1 * Time.deltaTime);
				if(transform.localPosition == pos2){
					GetComponent<AudioSource>().PlayOneShot(whoosh, 4f);
					moveToPos1 = true;
				}
			}

			if(hp <= 0){
				Destroy();
			}
		}
	}

	IEnumerator StartMachine(){
		yield return new WaitForSeconds(Random.Range(0f, 2f));
		isOperating = true;
	}

	public void GetHit(float hitPower){
		hp -= hitPower;
	}

	/// <summary>
	/// Called with no arguments, this resolves to this method rather than Object.Destroy. Clearing
	/// isOperating first means PartDestroy runs once per part.
	/// </summary>
	void Destroy(){
		isOperating = false;
		machine.GetComponent<Machine>().PartDestroy();
		smoke.active = true;
	}
}
