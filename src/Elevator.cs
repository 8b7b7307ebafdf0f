/*
 * Moves an elevator car between two floors by snapping its local height, and drives the car doors,
 * the landing call buttons and the floor buttons. MoveToFloor starts one timed sequence at a time.
 * That sequence closes the doors, waits, parents tracked drag objects to the car, teleports the
 * car and the player, releases the objects, opens the doors, dims the buttons and later closes the
 * doors again. The trigger callbacks keep isPlayer and objInElevator current, so the sequence
 * knows what to carry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Elevator : MonoBehaviour
{
    private GameObject player;

    public GameObject elevatorDoor1;
    public GameObject elevatorDoor2;

    public GameObject[] elevatorButtons;
    public GameObject callButton1;
    public GameObject callButton12;
    public GameObject playerPos;

    /// <summary>
    /// DragObj-tagged objects now inside the trigger, kept without duplicates.
    /// </summary>
    public List<GameObject> objInElevator;
    public int currFloor = 1;

    /// <summary>
    /// Set while a trip is running so extra button presses are ignored; it is cleared before the
    /// final auto-close wait, so a new request can begin during that wait.
    /// </summary>
    private bool isOperating;
    private bool isPlayer;

    public AudioClip elevatorBell;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    void Update()
    {

    }

    public void MoveToFloor(int floor)
    {
        if (isOperating == false)
        {
            isOperating = true;
            StartCoroutine(StartMoveToFloor(floor));
        }
    }

    IEnumerator StartMoveToFloor(int floor)
    {
        // A call to the floor the car is already on skips the closing step and goes straight to
        // the 8-second wait before the doors reopen.
        if (currFloor != floor)
        {
            yield return new WaitForSeconds(2);
            elevatorDoor1.GetComponent<RollDoor>().CloseDoor();
            elevatorDoor2.GetComponent<RollDoor>().CloseDoor();
            switch (currFloor)
            {
                case 1:
                    callButton1.GetComponent<ElevatorCallButton>().CloseDoors();
                    break;
                case 2:
                    callButton12.GetComponent<ElevatorCallButton>().CloseDoors();
                    break;
            }
        }
        yield return new WaitForSeconds(7);
        GetComponent<AudioSource>().PlayOneShot(elevatorBell, 1f);
        yield return new WaitForSeconds(1);
        // Objects are made kinematic and parented to the car so they move with it on the snap
        // instead of falling or being left behind.
        foreach (GameObject obj in objInElevator)
        {
            obj.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            obj.transform.parent = this.gameObject.transform;
        }
        switch (floor)
        {
            case 1:
                transform.localPosition = new Vector3(transform.localPosition.x, 0, transform.localPosition.z);
                if (isPlayer == true)
                {
                    // The player is not parented, so only their height is set to the marker's
                    // height; x and z stay where they are.
                    player.transform.position = new Vector3(player.transform.position.x, playerPos.transform.position.y, player.transform.position.z);
                }
                break;
            case 2:
                transform.localPosition = new Vector3(transform.localPosition.x, 7.253f, transform.localPosition.z);
                if (isPlayer == true)
                {
                    player.transform.position = new Vector3(player.transform.position.x, playerPos.transform.position.y, player.transform.position.z);
                }
                break;
        }
        foreach (GameObject obj in objInElevator)
        {
            obj.gameObject.GetComponent<Rigidbody>().isKinematic = false;
            obj.transform.parent = null;
        }
        // A floor number other than 1 or 2 leaves the car where it is but is still recorded here.
        currFloor = floor;
        elevatorDoor1.GetComponent<RollDoor>().OpenDoor();
        elevatorDoor2.GetComponent<RollDoor>().OpenDoor();
        for (int i = 0; i < elevatorButtons.Length; i++)
        {
            elevatorButtons[i].GetComponent<ElevatorButton>().SetDim();
        }
        switch (currFloor)
        {
            case 1:
                callButton1.GetComponent<ElevatorCallButton>().OpenDoors();
                break;
            case 2:
                callButton12.GetComponent<ElevatorCallButton>().OpenDoors();
                break;
        }
        isOperating = false;
        yield return new WaitForSeconds(7);
        elevatorDoor1.GetComponent<RollDoor>().CloseDoor();
        elevatorDoor2.GetComponent<RollDoor>().CloseDoor();
        switch (currFloor)
        {
            case 1:
                callButton1.GetComponent<ElevatorCallButton>().CloseDoors();
                break;
            case 2:
                callButton12.GetComponent<ElevatorCallButton>().CloseDoors();
                break;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            isPlayer = true;
        }
        if (other.gameObject.tag == "DragObj")
        {
            if (objInElevator.Contains(other.gameObject) == false)
            {
                objInElevator.Add(other.gameObject);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            isPlayer = false;
        }
        // Removal matches any exiting collider by reference, whatever its tag.
        for (int i = 0; i < objInElevator.Count; i++)
        {
            if (objInElevator[i] == other.gameObject)
            {
                objInElevator.RemoveAt(i);
            }
        }
    }
}
