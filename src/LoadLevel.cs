/*
 * Shows a loading screen. It spins radiation about Y in 15-degree steps every 0.05 s, one full
 * turn per 1.2 s, and after one second starts loading the scene named by Global.levelToLoad
 * asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadLevel : MonoBehaviour
{
	public string levelName = "SmallTown";
    public GameObject radiation;

	// Start is called before the first frame update
	void Start()
	{
		levelName = Global.levelToLoad;
		StartCoroutine(StartLoadLevel());
        StartCoroutine(StartRoll());
	}

	// Update is called once per frame
	void Update()
	{
		
	}

    IEnumerator StartRoll(){
        int i = 0;
        while(i < 360){
            radiation.transform.rotation = Quaternion.Euler(0, i, 0);
            i += 15;
            // Wrapping to 0 keeps the loop condition true, so the spin lasts as long as this
            // object does.
            if(i >= 360){
                i = 0;
            }
            yield return new WaitForSeconds(0.05f);
        }
    }

	IEnumerator StartLoadLevel(){
		yield return new WaitForSeconds(1);
		Application.LoadLevelAsync(levelName);
		yield return new WaitForSeconds(0.1f);
	}
}
