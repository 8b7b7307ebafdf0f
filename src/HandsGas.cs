/*
 * Drives a gas-spraying hand. A left click while unpaused pulses the animator's isSlap flag unless
 * a jet is running. GasHit plays the jet sound on every call but spawns gasSystem at gasPos only
 * while isJet is false. JetTimer clears isJet one second later, so there is at most one spawn per
 * second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HandsGas : MonoBehaviour
{
	private GameObject player;
	private GameObject mainCamera;
	private GameObject gameScripts;

    public GameObject gasSystem;
    public Transform gasPos;
    public AudioClip jet;

    private bool isJet;

    // Start is called before the first frame update
    void Start()
    {
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        player = GameObject.FindGameObjectWithTag("Player");
        gameScripts = GameObject.FindGameObjectWithTag("Scripts");
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Mouse0) && gameScripts.GetComponent<Pause>().isPause == false){
			StartCoroutine(GasAnim());
		}
    }

    void OnEnable(){
        // Deactivating the object stops a running JetTimer, so this reset keeps isJet from staying
        // true.
        isJet = false;
    }

    IEnumerator GasAnim(){
        if(isJet == false){
            GetComponent<Animator>().SetBool("isSlap", true);
            yield return 0;
            GetComponent<Animator>().SetBool("isSlap", false);
        }
    }

    public void GasHit(){
        GetComponent<AudioSource>().PlayOneShot(jet, 2f);
        if(isJet == false){
            isJet = true;
            Instantiate(gasSystem, gasPos.position, gasPos.rotation);
            StartCoroutine(JetTimer());
        }
    }

    IEnumerator JetTimer(){
        yield return new WaitForSeconds(1);
        isJet = false;
    }
}
