/*
 * Lets the player sit in a bath once its water tap reports ready. BathState switches to weapon 0,
 * frees the camera, freezes the controller and moves the camera to cameraPos. Pressing E restores
 * the camera and controller.
 */
using UnityEngine;
using System.Collections;

public class Bath : MonoBehaviour
{
    private GameObject player;
    private GameObject mainCamera;
    private GameObject gameScripts;
    private bool isTipTimer;
    private bool isReady;
    private bool isInBath;
    public GameObject waterTap;
    public Transform cameraPos;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        gameScripts = GameObject.FindGameObjectWithTag("Scripts");
    }

    void Update()
    {
        // E is checked every frame, but OutOfBath does nothing unless the player is in the bath.
        if (Input.GetKeyDown(KeyCode.E))
        {
            OutOfBath();
        }
    }

    public void BathState()
    {
        if (waterTap.GetComponent<WaterTap>().GetIsReady())
        {
            if (!isInBath)
            {
                isInBath = true;
                gameScripts.GetComponent<Weapons>().ChangeWeapon(0);
                mainCamera.transform.parent = null;
                player.GetComponent<CharacterController>().enabled = false;
                mainCamera.transform.position = cameraPos.position;
                mainCamera.transform.rotation = cameraPos.rotation;
            }
        }
        else
        {
            // When the tap is not ready, a 3-second flag stops repeat calls from restarting the
            // timer. Clearing that flag is all the timer does here.
            if (!isTipTimer)
            {
                isTipTimer = true;
                StartCoroutine(TipTimer());
            }
        }
    }

    void OutOfBath()
    {
        if (isInBath)
        {
            isInBath = false;
            player.GetComponent<CharacterController>().enabled = true;
            mainCamera.transform.parent = player.transform;
            // The camera returns to the player's origin but keeps the cameraPos rotation until
            // something else sets it.
            mainCamera.transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    IEnumerator TipTimer()
    {
        yield return new WaitForSeconds(3);
        isTipTimer = false;
    }
}
