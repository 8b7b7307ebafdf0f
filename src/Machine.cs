/*
 * Runs the machine that ends the level. rotPart spins while the machine operates, and each
 * MachinePart that breaks calls PartDestroy. When the five parts have been counted down, it sets
 * Global.isPassed and starts the ending once. StartEndMovie freezes the player, switches to
 * vCamEnd, activates the granades objects one by one, then loads the Loading scene with SmallTown
 * queued.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Machine : MonoBehaviour
{
	private GameObject gameScripts;
	private GameObject player;
	private GameObject mainCamera;

	private int partCount = 5;

	private bool isOperating = true;

	public GameObject vCamEnd;
    public GameObject rotPart;
    public GameObject[] granades;
    public Transform camPosEnd;

	// Start is called before the first frame update
	void Start()
	{
		gameScripts = GameObject.FindGameObjectWithTag("Scripts");
		player = GameObject.FindGameObjectWithTag("Player");
		mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
	}

	// Update is called once per frame
	void Update()
	{
		if(isOperating == true){
            rotPart.transform.Rotate(Vector3.forward * 100 * Time.deltaTime);

			if(partCount == 0){
                Global.isPassed = true;
				EndMovie();
				// Clearing the flag here keeps the zero check from starting the ending again on
				// the next frame.
				isOperating = false;
			}
		}

		// Holding Q and pressing V starts the ending directly, without setting Global.isPassed.
		if(Input.GetKey(KeyCode.Q) && Input.GetKeyDown(KeyCode.V)){
			EndMovie();
		}
	}

	public void PartDestroy(){
		partCount--;
	}

	void EndMovie(){
		StartCoroutine(StartEndMovie());
	}

	IEnumerator StartEndMovie(){
		yield return new WaitForSeconds(15);
		gameScripts.GetComponent<Weapons>().ChangeWeapon(0);
		player.GetComponent<StarterAssets.FirstPersonController>().enabled = false;
		player.GetComponent<CharacterController>().enabled = false;
		vCamEnd.active = true;
		mainCamera.GetComponent<Toggler>().enabled = false;

        yield return new WaitForSeconds(2);

        for(int i = 0; i < granades.Length; i++){
            granades[i].active = true;
            yield return new WaitForSeconds(0.2f);
        }

		yield return new WaitForSeconds(12);
        Global.levelToLoad = "SmallTown";
		Application.LoadLevel("Loading");
	}
}
