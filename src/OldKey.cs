/*
 * Lets the player use a key on a door: a left click outside pause casts a 2-unit ray from the main
 * camera and, on hitting an OldShipDoor, plays the key's Use animation and remembers that door.
 * OpenDoor then unlocks the remembered door and plays the unlock clip.
 */
using UnityEngine;

public class OldKey : MonoBehaviour
{
    GameObject gameScripts;
    GameObject mainCamera;
    GameObject door;
    public AudioClip unlockDoor;

    // Start is called before the first frame update
    void Start()
    {
        gameScripts = GameObject.FindGameObjectWithTag("Scripts");
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit hit;

        if (Input.GetKeyDown(KeyCode.Mouse0) && !gameScripts.GetComponent<Pause>().isPause)
        {
            if (Physics.Raycast(new Ray(mainCamera.transform.position, mainCamera.transform.TransformDirection(Vector3.forward) * 2), out hit, 2))
            {
                if (hit.collider.gameObject.GetComponent<OldShipDoor>())
                {
                    GetComponent<Animator>().SetTrigger("Use");
                    door = hit.collider.gameObject;
                }
            }
        }
    }

    public void OpenDoor()
    {
        // door stays null until a click has hit an OldShipDoor, so that has to happen before this
        // runs.
        door.GetComponent<OldShipDoor>().UnlockDoor();
        GetComponent<AudioSource>().PlayOneShot(unlockDoor);
    }
}
