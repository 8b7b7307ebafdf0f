/*
 * Handles a held throwable. A left click, when the game is unpaused and ballCount is above zero,
 * pulses the animator's isDrop flag. DropToy spawns newToy at this object's position, facing the
 * camera's direction, and hides the held model; OnEnable and RendererOn show the model again. If
 * ballCount is at or below zero after a drop, RemoveMe resets the animator and then asks Weapons
 * to remove the current weapon slot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HandsBall : MonoBehaviour
{
	private GameObject mainCamera;
	private GameObject gameScripts;

    public int ballCount = 1;

    public GameObject handsToy;
    public GameObject newToy;

    public TMP_Text ammoText;

    public bool isGrenade;

    // Start is called before the first frame update
    void Start()
    {
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        gameScripts = GameObject.FindGameObjectWithTag("Scripts");
    }

    void FixedUpdate()
    {
        if(isGrenade == true){
			ammoText.text = ballCount.ToString();
		}
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Mouse0) && ballCount > 0 && gameScripts.GetComponent<Pause>().isPause == false){
			StartCoroutine(DropToyAnim());
		}
    }

    IEnumerator DropToyAnim(){
        GetComponent<Animator>().SetBool("isDrop", true);
		// The one-frame wait lets the animator see isDrop as true before it is cleared. Setting
		// and clearing it in the same frame would never start the drop.
		yield return 0;
		GetComponent<Animator>().SetBool("isDrop", false);
    }

    void DropToy(){
        Instantiate(newToy, gameObject.transform.position, mainCamera.transform.rotation);
        handsToy.GetComponent<Renderer>().enabled = false;

        if(ballCount <= 0){
            StartCoroutine(RemoveMe());
        }
    }

    void RendererOn(){
        handsToy.GetComponent<Renderer>().enabled = true;
    }

    void OnEnable(){
        handsToy.GetComponent<Renderer>().enabled = true;
    }

    IEnumerator RemoveMe(){
        GetComponent<Animator>().Rebind();
        GetComponent<Animator>().SetTrigger("Reset");
        yield return 0;
        gameScripts.GetComponent<Weapons>().RemoveWeapon(gameScripts.GetComponent<Weapons>().CurrWeaponNum());
    }
}
