/*
 * Moves the player into and out of a car. PlayerToCar parents the player to the seat spawn point,
 * disables the first-person controller and raises the car's free-look camera, and pressing E while
 * seated runs PlayerFromCar to undo each step. The isInCar flag is mirrored into PlayerParams and
 * Car so that the camera, movement and driving code agree on who is in control.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using StarterAssets;
using Cinemachine;

public class DoorTrigger : MonoBehaviour
{
    GameObject gameScripts;
    GameObject player;
    GameObject mainCamera;
    public GameObject carVCamera;
    public GameObject car;
    public GameObject playerSpawn;
    public GameObject peopleMesh;
    public Transform cameraPos;
    bool isInCar;
    // Start is called before the first frame update
    void Start()
    {
        gameScripts = GameObject.FindGameObjectWithTag("Scripts");
        player = GameObject.FindGameObjectWithTag("Player");
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        // The tag lookup overwrites any carVCamera assigned in the inspector.
        carVCamera = GameObject.FindGameObjectWithTag("CarVCamera");
        if (peopleMesh != null)
        {
            peopleMesh.active = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isInCar)
        {
            if (Input.GetKeyDown(KeyCode.E))
            {
                PlayerFromCar();
            }
        }
    }
    public void PlayerToCar()
    {
        if (!isInCar)
        {
            // The coroutine body runs up to its single yield straight away, so all of its changes
            // take effect during this call.
            StartCoroutine(StartPlayerToCar());
        }
    }
    public void PlayerFromCar()
    {
        StartCoroutine(StartPlayerFromCar());
    }
    IEnumerator StartPlayerToCar()
    {
        isInCar = true;
        gameScripts.GetComponent<PlayerParams>().isInCar = true;
        car.GetComponent<Car>().isInCar = true;
        // Switches to weapon slot 0 before the player is seated.
        gameScripts.GetComponent<Weapons>().ChangeWeapon(0);

        player.transform.position = playerSpawn.transform.position;
        player.transform.parent = playerSpawn.transform;
        player.GetComponent<FirstPersonController>().enabled = false;
        // With both controllers off, the player moves only as a child of playerSpawn.
        player.GetComponent<CharacterController>().enabled = false;
        // Priority 15 lets this free-look camera win over lower-priority virtual cameras; leaving
        // the car drops it to 0.
        carVCamera.GetComponent<CinemachineFreeLook>().Priority = 15;
        carVCamera.GetComponent<CinemachineFreeLook>().Follow = cameraPos;
        carVCamera.GetComponent<CinemachineFreeLook>().LookAt = cameraPos;

        mainCamera.GetComponent<Toggler>().enabled = false;

        if (peopleMesh != null)
        {
            peopleMesh.active = true;
        }
        yield return null;
    }
    IEnumerator StartPlayerFromCar()
    {
        isInCar = false;
        gameScripts.GetComponent<PlayerParams>().isInCar = false;
        car.GetComponent<Car>().isInCar = false;
        car.GetComponent<Car>().LeaveCar();

        player.transform.position = playerSpawn.transform.position;
        player.transform.parent = null;
        // Keeps only yaw so the player stands upright after riding in a tilted car.
        player.transform.rotation = Quaternion.Euler(0, player.transform.rotation.eulerAngles.y, 0);
        player.GetComponent<FirstPersonController>().enabled = true;
        player.GetComponent<CharacterController>().enabled = true;
        carVCamera.GetComponent<CinemachineFreeLook>().Priority = 0;
        carVCamera.GetComponent<CinemachineFreeLook>().Follow = null;
        carVCamera.GetComponent<CinemachineFreeLook>().LookAt = null;

        mainCamera.GetComponent<Toggler>().enabled = true;

        if (peopleMesh != null)
        {
            peopleMesh.active = false;
        }
        yield return null;
    }
}
